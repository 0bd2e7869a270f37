// Stands in for the maker's native plug-in (PluginAgent: native dialogs, the APK signing key hash): a dialog is printed and its first button pressed
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class PluginAgent
{
    private static PluginAgent instance;

    static PluginAgent()
    {
        Driver.OnReset += () => instance = null;
    }

    public static PluginAgent Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PluginAgent();
            }
            return instance;
        }
    }

    public void callDialogBox(string title, string message, string buttonText, Action onButtonClicked, bool cancelable = false)
    {
        Console.WriteLine("dialog: " + title + " | " + message + " [" + buttonText + "] -> " + buttonText);
        if (onButtonClicked != null)
        {
            onButtonClicked();
        }
    }

    public void callDialogBox(string title, string message, string yesText, string noText, Action<bool> onReturned, bool cancelable)
    {
        Console.WriteLine("dialog: " + title + " | " + message + " [" + yesText + "] [" + noText + "] -> " + yesText);
        if (onReturned != null)
        {
            onReturned(true);
        }
    }

    // The signing key hash as Android reports it (base64 SHA-1); the app id stands for the signing certificate
    public string getAPKKeyHash()
    {
        using (SHA1 sha1 = SHA1.Create())
        {
            return Convert.ToBase64String(sha1.ComputeHash(Encoding.UTF8.GetBytes(Application.identifier))) + "\n";
        }
    }
}
