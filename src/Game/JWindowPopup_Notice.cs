using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zensator.Game
{
public class JWindowPopup_Notice : JWindow_base
{    
    [HideInInspector]
    public float _timer;
    private int _type;

    public static JWindowPopup_Notice Instance;

    public UnityEngine.UI.Text _message;
    public float _duration;

    public override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Counts down and removes the popup once the timer passes below zero. SetText publishes the
    /// popup as Instance and sets the countdown.
    /// </summary>
    public void Update()
    {
        _timer -= Time.deltaTime;
        // For type 1, CheckEndNotice is not called from Update, so such a notice is not removed by
        // the timer here.
        if (_type == 1)
        {
            Vector3 pos = _message.transform.localPosition;
            _message.transform.localPosition = pos;
        }
        else
            CheckEndNotice();
    }

    public void CheckEndNotice()
    {
        if (_timer < 0)
        {
            // Instance is cleared so later accesses see null rather than the destroyed popup.
            Instance = null;
            UnityEngine.Object.Destroy(gameObject);
        }
    }

    public void SetText(string text, int type, int duration)
    {
        Instance = this;
        _message.text = text;
        _duration = duration;
        // The whole-second duration starts the countdown; a duration of 3 is removed on the first
        // frame after three seconds have passed.
        _timer = _duration;
        _type = type;
    }
}
}
