/*
 * A single popup box with a message, an optional cancel button and confirm/cancel callbacks, kept
 * across scenes as a singleton and hidden on Awake. PopupOpen fills and shows it, the button
 * handlers run the stored callbacks, and ClosePopup hides it and clears them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupManager : SingletonDonDestoryMono<PopupManager>
{
    [SerializeField]
    private GameObject popupBox;
    [SerializeField]
    private GameObject cancelButton;
    [SerializeField]
    private Text message;

    public System.Action confirm;
    public System.Action cancel;

    protected override void Awake()
    {
        base.Awake();

        popupBox.SetActive(false);
    }
    public void PopupOpen(bool isCancel = true, string msg = "",  System.Action confirmAction = null, System.Action cancelAction = null)
    {
        // While the box is open, further requests are dropped, so the first message stays even
        // when Update asks again every frame.
        if (popupBox.activeSelf)
            return;

        cancelButton.gameObject.SetActive(isCancel);

        message.text = msg;

        // A null argument keeps the previous callback, so an old callback carries into the next
        // popup unless ClosePopup ran in between.
        if (confirmAction != null) confirm = confirmAction;
        if (cancelAction != null) cancel = cancelAction;
        popupBox.SetActive(true);
    }

    public void ConfirmButton()
    {
        // Runs the callback but leaves the box open; only ClosePopup hides it.
        if (confirm != null) confirm();
    }

    public void CancelButton()
    {
        if(cancel!=null) cancel();
    }

    public void ClosePopup()
    {
        popupBox.SetActive(false);
        confirm = null;
        cancel = null;
    }
    
}
