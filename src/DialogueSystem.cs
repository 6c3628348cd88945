using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class DialogueSystem : MonoBehaviour
{
    [System.Serializable]
    public class Dialogue
    {
        public int speed;
        public string anim;
        public string emotion;
        public string text;
    }

    [System.Serializable]
    public class Section
    {
        public bool focus;
        public string actor;
        public string position;
        public List<Dialogue> dialogue = new List<Dialogue>();
    }

    [System.Serializable]
    public class Scene
    {
        public string name;
        public List<Section> sections = new List<Section>();
    }

    [System.Serializable]
    public class DialogueEvent
    {
        public string name;
        public List<Scene> scenes = new List<Scene>();
    }

    /// <summary>
    /// Reads from the Assets/Resources/dialogue folder on disk by file path, not through
    /// Resources.Load. Where that folder or file is missing (as in a built player), it logs an error
    /// and returns null.
    /// </summary>
    public static DialogueEvent ParseFile(string file_name)
    {
        try
        {
            string file = File.ReadAllText(Application.dataPath + "/Resources/dialogue/" + file_name + ".json");
            return JsonUtility.FromJson<DialogueEvent>(file);
        }
        catch (IOException e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
        }
        return null;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
