/*
 * Resizes a UI image to follow a text's width, through a static instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FitImageSize: MonoBehaviour
{
    public static FitImageSize MyVars;

    public Image MyScaleImg;
    public Text TextToFollow;
    void Start()
    {
        
    }

    void Awake()
    {
        MyVars = this;
    }

    public void FitImageToText()
    {
        StartCoroutine("WaitForEnd");
    }

    IEnumerator WaitForEnd()
    {
        yield return new WaitForEndOfFrame();

         // Width is the text width divided by 100 plus 1.7, so 300 gives 4.7; height is fixed at
         // 1.15.
         MyScaleImg.rectTransform.sizeDelta = new Vector2(TextToFollow.rectTransform.sizeDelta.x/100 + 1.7f, 1.15f); ;

    }
    
   

    
}
