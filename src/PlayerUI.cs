/*
 * Drives a player's HUD: health icons, an ultimate bar and up to three crystal icons. Start hides
 * the crystals and ult particles, shows every health icon and empties the bar. Later calls change
 * one counter and mirror it on screen. The bar is drawn by scaling its image horizontally by
 * current over max ult value.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerUI : MonoBehaviour
{
    public Image[] playerHealth;
    public Image currentUltBar;
    public int health = 5;
    public float maxUltValue = 100;
    public Image[] crystalUI;

    private float HpRatio;
    private const int healthDecrease = 20;

    public float currentUltValue;
    private float ultRatio;

    public int powerCrystalAmount;

    public GameObject[] ultParticles;

    // Start is called before the first frame update
    void Start()
    {
        ClearCrystalUI();
        ResetHealth();
        ResetUltBar();
        UpdateUltBar();

        for(int i = 0; i < ultParticles.Length; i++)
        {
            ultParticles[i].gameObject.SetActive(false);
        }
    }

    public void ResetHealth()
    {
        // Health is reset to the icon count, not the inspector value; five icons give health 5.
        health = playerHealth.Length;
        for(int i = 0; i < playerHealth.Length; i++)
        {
            playerHealth[i].gameObject.SetActive(true);
        }
    }

    public void ResetUltBar()
    {
        currentUltValue = 0;
        UpdateUltBar();

        for (int i = 0; i < ultParticles.Length; i++)
        {
            ultParticles[i].gameObject.SetActive(false);
        }
    }

    public void DecreaseHp()
    {
        health -= 1;
        // Hides the icon at the new health index, so icons vanish from the end: health 5 to 4
        // hides index 4.
        playerHealth[health].gameObject.SetActive(false);
    }

    void UpdateUltBar()
    {
        // With current 50 and max 100 the bar is scaled to half width.
        ultRatio = currentUltValue / maxUltValue;
        currentUltBar.rectTransform.localScale = new Vector3(ultRatio, 1, 1);
    }

    public void UpdateUltProgress(float value)
    {
        currentUltValue += value;

        // The value is clamped to 0..max, and reaching max also turns on the ult particles.
        if(currentUltValue <= 0)
        {
            currentUltValue = 0;
        }

        if (currentUltValue >= maxUltValue)
        {
            for (int i = 0; i < ultParticles.Length; i++)
            {
                ultParticles[i].gameObject.SetActive(true);
            }

            currentUltValue = maxUltValue;
        }
        
        UpdateUltBar();
    }

    public void UpdateCrystalUI()
    {
        powerCrystalAmount += 1;

        if (powerCrystalAmount > 3)
        {
            powerCrystalAmount = 3;
        }

        // Each crystal gained reveals the icon at index count minus one; at the cap of 3 the third
        // icon is simply shown again.
        switch (powerCrystalAmount)
        {
            case 1:
                crystalUI[0].gameObject.SetActive(true);
                break;

            case 2:
                crystalUI[1].gameObject.SetActive(true);
                break;

            case 3:
                crystalUI[2].gameObject.SetActive(true);
                break;
        }
    }

    public void ClearCrystalUI()
    {
        foreach(Image image in crystalUI)
        {
            image.gameObject.SetActive(false);
        }
    }
}
