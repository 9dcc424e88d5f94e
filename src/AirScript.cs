/*
 * Tracks the player's air between zero and maxPlayerAir and broadcasts each change through Action
 * fields. Those fields drive a fill bar, a vignette and motion blur taken from a URP Volume, and a
 * darkening overlay. Update polls each frame in a fixed order: the death check, the Z speed
 * toggle, the low-air overlay, then a full-air broadcast. Within this class air goes down only
 * through the public AirWasting call; CurrentRestore and RefillAir raise it. Start subscribes the
 * handlers and pulls the effects from the volume profile, so the volume must be assigned before
 * Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
public class AirScript : MonoBehaviour
{
    [Header("PlayerAir")]
    [SerializeField] private float maxPlayerAir = 3f;
    [SerializeField] private float airWasting = 0.07f;
    [Header("Image")]
    [SerializeField] private Image Bar;
    [SerializeField] private Vignette Vignette;
    [SerializeField] private MotionBlur blur;
    [SerializeField] private Volume volume;
    [SerializeField] private Image dying;
    [SerializeField] private float currentPlayerAir;
    public Action<float> OnAirChange;
    public Action OnDestroyed;
    public Action<bool> OnDied;
    public Action<bool> OnChangeSpeed;
    public Action OnAirLose;
    public Action<float> OnFullAir;
    private AirScript airScript;
    private bool onpressed;
    private Vector3 DefaultPos;
    private void Start()
    {
        DefaultPos = transform.localPosition;
        currentPlayerAir = maxPlayerAir;
        // RefillAir fills the air again on death, so death fires once for each time air reaches
        // zero.
        OnDestroyed += RefillAir;
        OnAirChange += AirStatusBar;
        OnChangeSpeed += ChangeSpeed;
        // TryGet overwrites the serialized Vignette and blur fields with the profile's overrides;
        // if the profile lacks one, that field ends up null.
        volume.profile.TryGet<Vignette>(out Vignette);
        volume.profile.TryGet<MotionBlur>(out blur);
        OnAirChange += ChangeDeath;
        OnAirLose += ChangePanel;
        OnDestroyed += offPanel;
        OnFullAir += ChangeDeath;
        OnFullAir += AirStatusBar;
    }
    public void AirWasting()
    {
        // Scaling by deltaTime makes airWasting a per-second rate: at 0.07, the default 3 units
        // last about 43 seconds.
        currentPlayerAir -= airWasting * Time.deltaTime;
        currentPlayerAir = Mathf.Clamp(currentPlayerAir, 0, maxPlayerAir);
        OnAirChange?.Invoke(currentPlayerAir);
    }
    private void DiedAir()
    {
        if (currentPlayerAir <= 0)
        {
            OnDestroyed?.Invoke();
            return;
        }
    }
    private void FullHealth()
    {
        // Air is clamped to zero or more, so this test passes every frame, and ChangeDeath and
        // AirStatusBar run in each Update.
        if (currentPlayerAir >= 0f)
        {
            OnFullAir?.Invoke(currentPlayerAir);
        }
    }
    private void Update()
    {
        DiedAir();
        Pressed();
        Losingair();
        FullHealth();
    }
    private void RefillAir()
    {
        currentPlayerAir = maxPlayerAir;
    }
    public void CurrentRestore(float air)
    {
        if (currentPlayerAir < maxPlayerAir)
        {
            currentPlayerAir += air;
            currentPlayerAir = Mathf.Clamp(currentPlayerAir, 0, maxPlayerAir);
            OnAirChange?.Invoke(currentPlayerAir);
        }
    }
    private void AirStatusBar(float currentPlayerAir)
    {
        // The fill is a ratio from 0 to 1; with 1.5 air out of 3 the bar is half full.
        Bar.fillAmount = currentPlayerAir / maxPlayerAir;
    }
    private void Pressed()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            // Each Z press flips the flag, so presses alternate between double speed and normal
            // time.
            onpressed = !onpressed;
            if (onpressed)
            {
                OnChangeSpeed?.Invoke(true);
            }
            else
            {
                OnChangeSpeed?.Invoke(false);
            }
        }
    }
    private void ChangeSpeed(bool onPressed)
    {
        if (onPressed)
        {
            Time.timeScale = 2f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }
    private void ChangeDeath(float currentPlayerAir)
    {
        // Lerp clamps its t to the range 0 to 1, so these effects change only while air is below
        // 1. Air 0.25 gives 0.75, and any air of 1 or more gives 0.
        Vignette.intensity.value = Mathf.Lerp(1f, 0, currentPlayerAir);
        Vignette.smoothness.value = Mathf.Lerp(1f, 0, currentPlayerAir);
        blur.intensity.value = Mathf.Lerp(1f, 0f, currentPlayerAir);
    }
    private void ChangePanel()
    {
        dying.gameObject.SetActive(true);
        // The overlay alpha uses the same clamped Lerp: clear at air 1, opaque black at zero.
        dying.color = new Color(0f, 0f, 0f, Mathf.Lerp(1f, 0f, currentPlayerAir));
    }
    private void Losingair()
    {
        // At 1 unit or less the overlay is shown again every frame; offPanel, which runs on death,
        // hides it.
        if (currentPlayerAir <= 1f)
        {
            OnAirLose?.Invoke();
            return;
        }
    }
    private void offPanel()
    {
        dying.gameObject.SetActive(false);
    }
}
