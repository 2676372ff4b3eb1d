/*
 * Manages a modal message box. The constructor registers it under the box's UI name, Init builds
 * the view, and Open saves the current Android back handler and freezes background swiping. Either
 * ShowMsgBox overload fills in the text, wires the buttons and points the back key at one button's
 * click handler. Pressing a button restores the saved handler, reports the choice to the caller,
 * and closes the box: it plays a sound, removes the UI and turns swiping back on.
 */
using System;
using UnityEngine;

public class MsgBoxUIMgr : BaseUIMgr
{
    public MsgBoxUI msgBoxUI = null;
    // The back handler of the screen below, given back when the box closes.
    private Action m_backEvent;

    public MsgBoxUIMgr()
    {
        UISystem.Instance.RegisterUIMgr(MsgBoxUI.UIName, this);
    }

    public override void Init()
    {
        msgBoxUI = new MsgBoxUI();
    }

    public override void Open()
    {
        // This must be read before ShowMsgBox replaces the handler. Read afterwards, closing would
        // hand back the box's own back delegate.
        m_backEvent = DeviceManager.Instance.AndroidBackEvent;
        BackgroundChar.bCanSwiep = false;
        BackgroundPet.bCanSwiep = false;
        Background.SetCurrentSwiepState(Dir.Stop);
    }

    /// <summary>
    /// In this two-choice form, onClick gets true for confirm and false for cancel. A null or empty
    /// confirmBtn falls back to the localized "confirm" text, and the cancel label is never set
    /// here.
    /// </summary>
    public void ShowMsgBox(string content, Action<bool> onClick,string confirmBtn = null,string cancelBtn = null)
    {
        if (string.IsNullOrEmpty(confirmBtn))
        {
            msgBoxUI.confirmBtnLabel.text = LanguageManager.Instance.XMLGetText("confirm");
        }
        else
        {
            msgBoxUI.confirmBtnLabel.text = confirmBtn;
        }

        // The one-button overload hides cancel, so each two-button call has to show it again.
        msgBoxUI.cancelBtn.gameObject.SetActive(true);
        msgBoxUI.contentLabel.text = content;
        UIEventListener.Get(msgBoxUI.confirmBtn.gameObject).onClick = delegate(GameObject go)
        {
            // The handler is restored before the callback runs, so a callback that sets its own
            // back handler keeps it.
            DeviceManager.Instance.AndroidBackEvent = m_backEvent;
            if (onClick != null)
            {
                onClick(true);
            }
            CloseMsgBox();
        };
        UIEventListener.Get(msgBoxUI.cancelBtn.gameObject).onClick = delegate(GameObject go)
        {
            DeviceManager.Instance.AndroidBackEvent = m_backEvent;
            if (onClick != null)
            {
                onClick(false);
            }
            CloseMsgBox();
        };

        // Back invokes the cancel delegate itself, so it restores the handler, reports false and
        // closes, exactly like a tap.
        DeviceManager.Instance.AndroidBackEvent = delegate ()
        {
            UIEventListener.Get(msgBoxUI.cancelBtn.gameObject).onClick(msgBoxUI.cancelBtn.gameObject);
        };
    }
    /// <summary>
    /// One-button form: cancel is hidden, and onClick, if given, runs with no argument.
    /// </summary>
    public void ShowMsgBox(string content, Action onClick = null,string confirmBtn = null)
    {
        if (string.IsNullOrEmpty(confirmBtn))
        {
            msgBoxUI.confirmBtnLabel.text = LanguageManager.Instance.XMLGetText("confirm");
        }
        else
        {
            msgBoxUI.confirmBtnLabel.text = confirmBtn;
        }

        msgBoxUI.cancelBtn.gameObject.SetActive(false);
        msgBoxUI.contentLabel.text = content;
        UIEventListener.Get(msgBoxUI.confirmBtn.gameObject).onClick = delegate(GameObject go)
        {
            DeviceManager.Instance.AndroidBackEvent = m_backEvent;
            if (onClick != null)
            {
                onClick();
            }
            CloseMsgBox();
        };

        // With no cancel button, the back key acts as confirm.
        DeviceManager.Instance.AndroidBackEvent = delegate ()
        {
            UIEventListener.Get(msgBoxUI.confirmBtn.gameObject).onClick(msgBoxUI.confirmBtn.gameObject);
        };
      
    }
    private void CloseMsgBox()
    {
        AudioManager.Instance.PlaySound(AudioManager.AudioName.se_button, false, 0f);
        UISystem.Instance.DelUI(MsgBoxUI.UIName);
        BackgroundChar.bCanSwiep = true;
        BackgroundPet.bCanSwiep = true;
    }
 
}
