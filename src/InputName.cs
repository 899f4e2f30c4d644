/*
 * Shows the saved or generated player name and submits the current score under it at once, then
 * keeps an on-screen keyboard open to edit it. When the keyboard reports done, a non-empty name is
 * saved. In either case the score is submitted again with the typed text, and the panel hides
 * itself.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InputName : MonoBehaviour
{
    private string inputText = string.Empty;
    [SerializeField] private TextMeshPro text_Name;
    private TouchScreenKeyboard keyboard;
    private RaycastHit hit;

    private void Awake()
    {
        inputText = GameData.GetNameClient();
        text_Name.text = inputText;
        StartCoroutine(EndGame.instan.SubmitScore(OffBallAddScore.instan.GetScore(), inputText));
    }

    public void OnInput()
    {
        // Opens without autocorrection, starting from the current name.
        keyboard = TouchScreenKeyboard.Open(inputText, TouchScreenKeyboardType.NamePhonePad, false);
    }

    private void Update()
    {
        if (!gameObject.activeInHierarchy) { return; }
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                // Clicks use a 3D physics raycast, so the X and name objects need 3D colliders.
                string objClickName = hit.collider.gameObject.name;
                if (objClickName.Equals("X"))
                {
                    gameObject.SetActive(false);
                }
                else if (objClickName.Equals(text_Name.gameObject.name)) { OnInput(); }
            }
        }
        text_Name.text = inputText;
        // A null keyboard is opened in the else branch, so the keyboard appears on the first
        // Update.
        if (keyboard != null)
        {
            inputText = keyboard.text;
            if (keyboard.done)
            {
                if (inputText != string.Empty)
                {
                    GameData.SetNameClient(inputText);
                    StartCoroutine(EndGame.instan.SubmitScore(OffBallAddScore.instan.GetScore(), inputText));
                    gameObject.SetActive(false);
                }
                else
                {
                    // An empty entry is not saved, but the score is still submitted with the empty
                    // text.
                    StartCoroutine(EndGame.instan.SubmitScore(OffBallAddScore.instan.GetScore(), inputText));
                    gameObject.SetActive(false);
                }
            }
        }
        else { OnInput(); }
    }
}
