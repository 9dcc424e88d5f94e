/*
 * Writes and reads a plain-text file at persistentDataPath/filename.json with one value per line.
 * Saving writes the string list and then the integer list, and loading reads every line back into
 * both lists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveData : MonoBehaviour
{
    List<string> counts = new List<string>();
    public List<int> ints = new List<int>();

    public string filename;

    public void SaveJsonCapable()
    {
        // This StreamWriter constructor overwrites any existing file with the same path.
        var sw = new StreamWriter(Application.persistentDataPath + "/" + filename + ".json");
        for(int i = 0; i < counts.Count; i++)
        {
            sw.WriteLine(counts[i]);
        }
        for (int k = 0; k < ints.Count; k++)
        {
            sw.WriteLine(ints[k]);
        }

        sw.Close();
    }

    public void LoadJsonCapable()
    {
        if (File.Exists(Application.persistentDataPath + "/" + filename + ".json"))
        {
            string[] lines = File.ReadAllLines(Application.persistentDataPath + "/" + filename + ".json");
            // Only the string list is replaced here; ints is not cleared, so repeated loads keep
            // growing it.
            counts = new List<string>();
            for (int i = 0; i < lines.Length; i++)
            {
                counts.Add(lines[i]);
                
                // Each line must be an integer or int.Parse throws, which stops the load partway
                // through.
                int value = int.Parse(lines[i]);
                ints.Add(value);
            }
        }
    }

}
