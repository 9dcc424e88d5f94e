/*
 * Counts points while the player gives movement input on the ground and shows them in a
 * TextMeshPro label through OnPointsChange. When the AirScript raises OnDestroyed, it saves the
 * score through SaveData and resets it.
 */
using System;
using TMPro;
using UnityEngine;

public class Scores : MonoBehaviour
{
    public int Points;

    [SerializeField] private CharacterController controller;
    [SerializeField] private TMP_Text tMP;
    [SerializeField] private SaveData saveData;
    [SerializeField] private AirScript airScript;

    [SerializeField] private int MaxPoints;

    public Action<int> OnPointsChange;

    private void Start()
    {
        OnPointsChange += PointsCounter;
        airScript.OnDestroyed += EndCounts;
    }

    private void PointsAdd()
    {
        Vector3 input = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));

        if (input.magnitude > 0.1f && controller.isGrounded)
        {
            // One point is added per frame, so the rate depends on frame rate: at 60 fps the
            // player earns 60 points per second.
            Points++;

            OnPointsChange?.Invoke(Points);
        }
    }

    private void PointsCounter(int Points)
    {
        tMP.text = Points.ToString();
    }

    private void Update()
    {
        PointsAdd();
    }

    private void EndCounts()
    {
        MaxPoints = Points;
        if (MaxPoints >= Points)
        {
            saveData.filename = "Records";
            // Scores are appended to ints, so earlier scores in this session stay in the list and
            // are written out again with each new one.
            saveData.ints.Add(Points);
            saveData.SaveJsonCapable();
            tMP.text = "0";
            if (Points <= MaxPoints)
            {
                Points = 0;
                return;
            }
        }
        else
        {
            saveData.filename = Points.ToString();
            saveData.SaveJsonCapable();
            tMP.text = null;
            Points = 0;
        }
    }
}
