/*
 * Runs the scale pop-up's number game in three stages. Each stage builds a random sequence, lights
 * the next expected button, and adds each correct tap to the screen digits. A wrong tap only plays
 * a sound and keeps the progress made. Completing stage 0 or 1 plays a sound and, after one
 * second, builds the next stage's sequence and changes the screen icon. Completing stage 2 marks
 * the pop-up finished.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using com.CYNORIX.GameManagerFramework;

public class PharmacyBasculePopUpControllerPad : MonoBehaviour {

    public List<GameObject> numbers = new List<GameObject>();
    public List<int> sequence = new List<int>();
    public List<Sprite> numbersImage = new List<Sprite>();
    public List<SpriteRenderer> screenDigits = new List<SpriteRenderer>();
    /// <summary>
    /// This is the index of the next expected entry in sequence, and also the count of correct taps
    /// in this stage.
    /// </summary>
    private int correctNumbers;
    public Sprite zeroSprite;
    /// <summary>
    /// The stage runs 0, 1, 2: stages 0 and 1 need two correct taps, and stage 2 needs three.
    /// </summary>
    private int state;
    private bool isFirstNumber = true;
    private bool isChangingState;
    public PharmacyPopUpActivityBase controller;
    public PharmacyScene _scene;
    public string idTouchNumber;
    public string idTouchWrongNumber;
    public string audioCorrectSequence;

    public Sprite state2;
    public Sprite state3;
    public Image screenIcon;

	public void Start () {
        StartSequence();
        _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
    }

    public void StartSequence()
    {
        GetRandomSequence();
        isFirstNumber = true;
        correctNumbers = 0;
        ShineNumber(sequence[0]);
    }

    public void touchNumber(int number) {
        
        // A wrong tap leaves correctNumbers and the lit button unchanged.
        if (number == sequence[correctNumbers]) {
            _scene.PlayAudio(idTouchNumber);
            ShineNumberOff(number);
            SetScreenNumbers(correctNumbers, number);
            if (state == 0 || state == 1)
            {
                // Stages 0 and 1 move on after two taps (indexes 0 and 1), so their third
                // generated number is never asked for.
                if (correctNumbers < 1)
                {
                    correctNumbers += 1;
                    ShineNumber(sequence[correctNumbers]);
                }
                else
                {
                    ChangeScreenState();
                }
            }
            else {
                if (correctNumbers < 2)
                {
                    correctNumbers += 1;
                    ShineNumber(sequence[correctNumbers]);
                }
                else if(state == 2) { 
                    controller.zoneFinish = true;
                }
                else
                {
                    ChangeScreenState();
                }
            }           
        }
        else {
            _scene.PlayAudio(idTouchWrongNumber);
        }
    }

    public void SetScreenNumbers(int correctNumbers, int number)
    {
        // Older digits move up one slot and the newest goes in slot 0; for example, taps 3 then 5
        // leave slot 1 as 3 and slot 0 as 5.
        for (int i = correctNumbers; i > 0; --i)
        {
            screenDigits[i].sprite = screenDigits[i - 1].sprite;
        }
        // The sprites are indexed by number - 1, so number 1 uses the first sprite.
        screenDigits[0].sprite = numbersImage[number - 1];
    }

    public void ShineNumberOff(int index) {
        Animator am = numbers[index-1].GetComponent<Animator>();
        am.Play("Shine_Off",0);
    }

    public void ShineNumber(int index) {
        Animator am = numbers[index-1].GetComponent<Animator>();
        am.Play("Shine",0);
    }

    public void GetRandomSequence() {
        sequence.Clear();
        SetInitImages();
        int randomNumber;
        if (state == 0) {
            // With ints, Random.Range excludes its max, so stage 0 starts with 2 or 3 and
            // continues with values from 2 to 5.
            sequence.Add(UnityEngine.Random.Range(2,4));
            for (int i = 0; i < 2; ++i) {
                do
                {
                    randomNumber = UnityEngine.Random.Range(2, 6);
                } while (randomNumber == sequence[i]);
                sequence.Add(randomNumber);
            }
        } else if (state == 1) {
            // Stage 1 starts with 6 or 7 and continues with values from 1 to 8.
            sequence.Add(UnityEngine.Random.Range(6, 8));
            for (int i = 0; i < 2; ++i)
            {
                do
                {
                    randomNumber = UnityEngine.Random.Range(1, 9);
                } while (randomNumber == sequence[i]);
                sequence.Add(randomNumber);
            }
        } else {
            // Stage 2 always starts with 1, then a value from 4 to 7, then one from 1 to 8.
            sequence.Add(1);
            for (int i = 0; i < 2; ++i)
            {
                do {
                    if (i == 0)
                    {
                        randomNumber = UnityEngine.Random.Range(4, 8);
                    }
                    else {
                        randomNumber = UnityEngine.Random.Range(1, 9);
                    }
                } while (randomNumber == sequence[i]);
                sequence.Add(randomNumber);
            }
        }
    }

    public void SetInitImages()
    {
        for (int i = 0; i < screenDigits.Count; ++i)
        {
            screenDigits[i].sprite = null;
        }
        screenDigits[0].sprite = zeroSprite;
    }

    public void ChangeScreenState() {
        // The guard keeps a repeat tap during the one-second wait from advancing the stage twice.
        if (isChangingState) return;
        isChangingState = true;
        StartCoroutine("ChageScreenState");
    }

    public IEnumerator ChageScreenState() {
        PharmacyScene _scene = SingletonGameObject<GameManager>.Instance.currentScene as PharmacyScene;
        _scene.PlayAudio(audioCorrectSequence);
        // The state rises before the wait, so GetRandomSequence and the icon choice below use the
        // new stage.
        state += 1;
        yield return new WaitForSeconds(1.0f);
        GetRandomSequence();
        if (state == 1)
        {
            screenIcon.sprite = state2;
        }
        else if (state == 2)
        {
            screenIcon.sprite = state3;
        }
        correctNumbers = 0;
        isChangingState = false;
        ShineNumber(sequence[0]);
    }
}
