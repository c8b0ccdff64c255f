/*
 * Runs the about screen. The back button plays a click and loads the start scene after half a
 * second. The tutorial toggle flips a 0/1 value in GlobalInfo, saves it to PlayerPrefs and
 * refreshes the label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AboutManager : MonoBehaviour {
    public GameObject text;
    public AudioSource buttonSound;

    // Use this for initialization
    void Start () {
        SetText();
    }
    
    // Update is called once per frame
    void Update () {
    }

    public void onBackButtonPressed() {
        playButtonSound();
        StartCoroutine(GoToStart());
    }

    IEnumerator GoToStart() {
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel("start");
    }

    public void onTurorialOnOffButtonPressed() {
        playButtonSound();
        // Subtracting from 1 swaps 0 and 1, so the value must already be one of them.
        GlobalInfo.tutorial = 1 - GlobalInfo.tutorial;
        PlayerPrefs.SetInt("tutorial", GlobalInfo.tutorial);
        SetText();
    }

    private void SetText() {
        if(GlobalInfo.tutorial == 0) {
            text.GetComponent<Text>().text = "ON";
        } else {
            text.GetComponent<Text>().text = "OFF";
        }
    }

    private void playButtonSound() {
        buttonSound.PlayOneShot(buttonSound.clip);
    }
}
