/*
 * Lets the player rename their account. Awake hides the error text, routes the end of editing to
 * SetName and shows the current display name. SetName rejects a name outside 4 to 16 characters by
 * showing the error and restoring the old name. Otherwise it shows a loader job and asks
 * PlayerDataManager to set the name, and the job is removed in the callback.
 */
using PrilaVo.Framework.Systems;
using UnityEngine;
using UnityEngine.UI;

public class PlayerNameEditPanel : MonoBehaviour
{
    [SerializeField] private Button okButton;
    [SerializeField] private Button cancelButton;
    [SerializeField] private InputField renameInputField;
    [SerializeField] private GameObject renameRequestErrorText;
    /// <summary>
    /// The field is static, and the callback reads it when it runs, so it removes whichever job the
    /// most recent rename stored.
    /// </summary>
    private static LoaderJob loaderJob;

    private void Awake()
    {
        renameRequestErrorText.gameObject.SetActive(false);
        InputField.SubmitEvent se = new InputField.SubmitEvent();
        se.AddListener(SetName);
        // Assigning a new SubmitEvent replaces any onEndEdit listeners set in the inspector.
        renameInputField.onEndEdit = se;
        renameInputField.text = CloudSaver.DisplayName;
    }
    private void SetName(string newName)
    {
        // Length counts UTF-16 characters: "Bob" (3) is rejected and "Robert" (6) is accepted.
        if (newName.Length < 4 || newName.Length > 16) 
        {
            renameRequestErrorText.gameObject.SetActive(true);
            renameInputField.text = CloudSaver.DisplayName;
            return; 
        }
        renameRequestErrorText.gameObject.SetActive(false);
        loaderJob = new LoaderJob(false, string.Empty, 10f, "Error@UIText");
        LoaderScreenController.AddJob(loaderJob);
        PlayerDataManager.SetNameAccount(newName, () => { LoaderScreenController.RemoveJob(loaderJob); });
    }
    private void Close()
    {
        gameObject.SetActive(false);
    }
}
