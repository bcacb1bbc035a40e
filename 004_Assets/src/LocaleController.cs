/*
 * Sets a sibling TextMeshPro text once on Start. With a window assigned, Key is formatted against
 * that window's manager object through LocaleFormat; otherwise Key is looked up in LocaleManager.
 */
using JaltaBex.Client;
using TMPro;
using UnityEngine;

public class LocaleController : MonoBehaviour
{
    public string Key = "No key";
    public BaseWindowController WindowController;
    
    LocaleFormat _localeFormat;

    void Start()
    {
        this.gameObject.GetComponent<TextMeshProUGUI> ().text = GetLocale();
    }

    private string GetLocale()
    {
        string locale;
         if (WindowController )
         {
             _localeFormat = new LocaleFormat(WindowController.ManagerObject);
             // Here Key acts as a format string, and a placeholder such as {0:Name} reads the
             // manager's Name property.
             locale = string.Format(Key, _localeFormat);
         }
         else
         {
             locale = LocaleManager.InstanceGetString(Key);
         }

         return locale;
    }
}
