/*
 * Shrinks a GUITexture bar's width from fullWidth toward zero at barSpeed pixels per second while
 * the component is enabled. Enabling refills the count, and disabling stops the countdown and
 * redraws the bar at full width.
 */
using System;
using UnityEngine;

[Serializable]
public class TimeOutBar : MonoBehaviour
{
    public int fullWidth;

    public float barSpeed;

    public float thePower;

    public bool increasing;

    public TimeOutBar()
    {
        fullWidth = 200;
        barSpeed = 75;
        thePower = fullWidth;
    }

    public virtual void Start()
    {
        Rect inset = this.GetComponent<GUITexture>().pixelInset;
        inset.width = fullWidth;
        this.GetComponent<GUITexture>().pixelInset = inset;
    }

    public virtual void OnEnable()
    {
        increasing = true;
        thePower = fullWidth;
    }

    public virtual void Update()
    {
        if (increasing)
        {
            thePower -= Time.deltaTime * barSpeed;
            // Clamping holds the width at 0 once it runs out; with the defaults the bar empties
            // after 200/75, about 2.7 seconds.
            thePower = Mathf.Clamp(thePower, 0, fullWidth);
            // Rect is a struct, so the inset is copied, edited and assigned back.
            Rect inset = this.GetComponent<GUITexture>().pixelInset;
            inset.width = thePower;
            this.GetComponent<GUITexture>().pixelInset = inset;
        }
    }

    public virtual void OnDisable()
    {
        increasing = false;
        // The displayed width returns to fullWidth here; OnEnable refills thePower.
        Rect inset = this.GetComponent<GUITexture>().pixelInset;
        inset.width = fullWidth;
        this.GetComponent<GUITexture>().pixelInset = inset;
    }

    public virtual void Main()
    {
    }
}
