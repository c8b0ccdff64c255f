/*
 * Shares a screenshot through an Android share chooser. Share starts ShareScreenshot, which
 * captures the screen and waits. It then builds an ACTION_SEND intent with the image file as its
 * stream plus a text line and starts it from the current Unity activity.
 */
using UnityEngine;
using System.Collections;

public class NativeSharing : MonoBehaviour 
{
	public string ScreenshotName = "screenshot.png";
	public string subject;
	public string ShareMessage;
	public string url;

	private bool isProcessing = false;
	
	public void ShareScreenshotWithText()
	{
		Share();
	}
	
	public void Share()
	{
		// isProcessing blocks a second share until the running coroutine finishes.
		if (!isProcessing)
			StartCoroutine(ShareScreenshot());
	}
	
	public IEnumerator ShareScreenshot()
	{
		isProcessing = true;
		
		// Waiting for end of frame captures a fully rendered frame.
		yield return new WaitForEndOfFrame();
		
		string screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
		
		ScreenCapture.CaptureScreenshot(ScreenshotName);
		
		// The one-second pause gives the capture time to be written before its path is shared.
		yield return new WaitForSeconds(1f);
		
					// In the editor no intent is built; only the capture happens.
					if(!(Application.isEditor))
			{		
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			
			intentObject.Call <AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://"+screenShotPath);
			
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"),uriObject);
			
			intentObject.Call<AndroidJavaObject>("setType","image/png");
			
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "Spider Kid :");
			
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			
			AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Room Details!");
			
			currentActivity.Call("startActivity", chooser);
		}
		
		isProcessing = false;
	}
}
