/*
 * Drives one achievement entry in a UI list: serialized flags decide which background, tick and
 * text objects show, and Start fills name and progress from the localisation table. Completion
 * overrides secrecy, the getters mask stored strings with a placeholder while secret, and the
 * selection highlight appears only on entries neither secret nor completed.
 */
using Rewired;
using Rewired.ControllerExtensions;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Video;

public class Achievement : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI Name;
    [SerializeField] private TextMeshProUGUI Description;
    [SerializeField] private TextMeshProUGUI Progress;
    [SerializeField] private string Ach_name;
    [SerializeField] private string Ach_Desc;
    [SerializeField] private string Ach_progress;
    [SerializeField] private bool completed;
    [SerializeField] private bool secret;
    [SerializeField] private GameObject Completedbackground;
    [SerializeField] private GameObject SecretBackground;
    [SerializeField] private GameObject SelectedBackground;
    [SerializeField] private GameObject Tick;




    // Start is called before the first frame update
    void Start()
    {
        ChangeAchivementsBackground();
        try
        {
            // Ach_name and Ach_progress hold numeric keys; a non-numeric value makes int.Parse
            // throw, so the warning is logged and that label, plus any after it, keeps its
            // inspector text.
            Name.text = LocalisationManager.GetTranslation(int.Parse(Ach_name));
            Progress.text = LocalisationManager.GetTranslation(int.Parse(Ach_progress));
        }
        catch (Exception)
        {

            ConsoleManager.LogWarning("Error getting translations for achievements", false);
        }
    }



    public void ChangeAchivementsBackground()
    {
        // All five references must be assigned or nothing changes at all; SelectedBackground and
        // Description are not checked here.
        if (SecretBackground && Completedbackground && Name && Progress && Tick)
        {
            if (secret == true)
            {
                SecretBackground.SetActive(true);
                Name.gameObject.SetActive(false);
                Progress.gameObject.SetActive(false);
            }
            else
            {
                SecretBackground.SetActive(false);
                Name.gameObject.SetActive(true);
                Progress.gameObject.SetActive(true);

            }
            // Runs after the secret branch so completion wins: a completed secret entry loses its
            // secret flag, so later getters return the real strings.
            if (completed == true)
            {
                secret = false;
                Completedbackground.SetActive(true);
                SecretBackground.SetActive(false);
                Tick.SetActive(true);
            }
            else
            {
                Completedbackground.SetActive(false);
                Tick.SetActive(false);
            }
        }
    }


    public void SetName(string Nam)
    {
        Name.text = Nam;
    }
    public void SetDescription(string Desc)
    {
        Description.text = Desc;
    }
    public void SetProgress(string Prog)
    {
        Progress.text = Prog;
    }

    public void SetComplete(bool Comp)
    {
        // Only stores the flag; backgrounds and tick follow on the next
        // ChangeAchivementsBackground call.
        completed = Comp;
    }

    public string GetDescription()
    {
        if (secret == false)
        {
            return Ach_Desc;
        }
        return "shhh its a secret";
    }

    public string GetProgress()
    {
        if (secret == false)
        {
            return Ach_progress;
        }
        return "shhh its a secret";
    }

    public string GetName()
    {
        if (secret == false)
        {
            return Ach_name;
        }
        return "shhh its a secret";
    }
    public bool Complete()
    {
        return completed;
    }

    public void Selected(bool Setter)
    {
        // A secret or completed entry always has its highlight forced off, whatever Setter is.
        if (secret == false && completed == false)
        {
            SelectedBackground.SetActive(Setter);
        }
        else if (secret == true || completed == true)
        {
             SelectedBackground.SetActive(false);
        }
    }

}
