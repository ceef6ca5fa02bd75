/*
 * Keeps one car's upgrade levels, stored in PlayerPrefs under each item name followed by the
 * carId, and turns them into driving stats and shop prices. The constructor loads the levels at
 * once, and inchUpgradeItem raises one level by 0.1, capped at maxItemVal, then saves every level.
 * The stat getters add each level times its coefficient to base values on BaseCarControl, and
 * shield also takes away some top speed and acceleration. Each price getter scales a per-item base
 * price by the level and the car's upgrageMultiplier.
 */
using UnityEngine;

public class CarFeaturesControl
{
    private BaseCarControl baseCarControl;

    //Item min,max val is 0-0.5f
    public float engine;
    public float nitro;
    public float diskCaliper;
    public float turbo;
    public float shield;
    public float suspension;
    public float wheelTire;
    public float composite;
    /// <summary>
    /// Upper bound enforced only by the clamp in inchUpgradeItem; values read by load are not
    /// clamped.
    /// </summary>
    public float maxItemVal = .5f;

    //item increment coef
    private float engine_Coef = 0.1f;
    private float nitro_Coef = 1f;
    private float diskCaliper_Coef = 0.1f;
    private float turbo_Coef = 0.1f;
    private float shield_Coef = 0.1f;
    private float suspension_Coef = 0.1f;
    private float wheelTire_Coef = 0.1f;
    private float composite_Coef = 0.1f;

    //max item val * price
    private int engine_Price = 300;
    private int nitro_Price = 100; //per unit
    private int diskCaliper_Price = 40;
    private int turbo_Price = 100;
    private int shield_Price = 100;
    private int suspension_Price = 50;
    private int wheelTire_Price = 100;
    private int composite_Price = 200;

    public CarFeaturesControl(BaseCarControl baseCarControl)
    {
        this.baseCarControl = baseCarControl;
        // baseCarControl must be set first, since every key includes its carId.
        load();
    }

    /**
    * Load val from prefs
    */
    public void load()
    {
        // Keys that were never saved load as 0, the unupgraded level.
        engine = PlayerPrefs.GetFloat("engine" + baseCarControl.carId, 0);
        nitro = PlayerPrefs.GetFloat("nitro" + baseCarControl.carId, 0);
        diskCaliper = PlayerPrefs.GetFloat("diskCaliper" + baseCarControl.carId, 0);
        turbo = PlayerPrefs.GetFloat("turbo" + baseCarControl.carId, 0);
        shield = PlayerPrefs.GetFloat("shield" + baseCarControl.carId, 0);
        suspension = PlayerPrefs.GetFloat("suspension" + baseCarControl.carId, 0);
        wheelTire = PlayerPrefs.GetFloat("wheelTire" + baseCarControl.carId, 0);
        composite = PlayerPrefs.GetFloat("composite" + baseCarControl.carId, 0);
    }

    /**
    * Save val to prefs
    */
    public void save()
    {

        PlayerPrefs.SetFloat("engine" + baseCarControl.carId, engine);
        PlayerPrefs.SetFloat("nitro" + baseCarControl.carId, nitro);
        PlayerPrefs.SetFloat("diskCaliper" + baseCarControl.carId, diskCaliper);
        PlayerPrefs.SetFloat("turbo" + baseCarControl.carId, turbo);
        PlayerPrefs.SetFloat("shield" + baseCarControl.carId, shield);
        PlayerPrefs.SetFloat("suspension" + baseCarControl.carId, suspension);
        PlayerPrefs.SetFloat("wheelTire" + baseCarControl.carId, wheelTire);
        PlayerPrefs.SetFloat("composite" + baseCarControl.carId, composite);
        // Writes to disk right away, so each upgrade stores all eight values.
        PlayerPrefs.Save();
    }

    public float getTopSpeedCoef()
    {
        // Example: engine 0.5 adds 0.05 and shield 0.5 takes 0.025, moving the base top speed by
        // +0.025.
        return baseCarControl.topSpeed + engine * engine_Coef - shield * shield_Coef * 0.5f;
    }

    public float getAcceCoef()
    {
        return baseCarControl.acceleration + engine * engine_Coef + turbo * turbo_Coef + composite * composite_Coef - shield * shield_Coef * 0.1f;
    }

    public float getBrakeCoef()
    {
        return baseCarControl.brake + diskCaliper * diskCaliper_Coef + wheelTire * wheelTire_Coef;
    }

    public float getSteeringCoef()
    {
        return baseCarControl.steering + wheelTire * wheelTire_Coef + suspension * suspension_Coef;
    }

    public float getStrengthCoef()
    {
        return baseCarControl.strength + shield * shield_Coef;
    }

    public float getNitroCoef()
    {
        return nitro; 
    }

    public int getEnginePrice()
    {
        // Example: at level 0, getPriceVal gives 1, so the price is 300 × upgrageMultiplier; each
        // further 0.1 step adds about one more multiple.
        return getPriceVal(engine) * (engine_Price * baseCarControl.upgrageMultiplier);
    }

    public int getNitroPrice()
    {
        return getPriceVal(nitro) * (nitro_Price * baseCarControl.upgrageMultiplier);
    }

    public int getDiskCaliperPrice()
    {
        return getPriceVal(diskCaliper) * (diskCaliper_Price * baseCarControl.upgrageMultiplier);
    }

    public int getTurboPrice()
    {
        return getPriceVal(turbo) * (turbo_Price * baseCarControl.upgrageMultiplier);
    }

    public int getShieldPrice()
    {
        return getPriceVal(shield) * (shield_Price * baseCarControl.upgrageMultiplier);
    }

    public int getSuspensionPrice()
    {
        return getPriceVal(suspension) * (suspension_Price * baseCarControl.upgrageMultiplier);
    }

    public int getCompositePrice()
    {
        return getPriceVal(composite) * (composite_Price * baseCarControl.upgrageMultiplier);
    }

    public int getWheelTirePrice()
    {
        return getPriceVal(wheelTire) * (wheelTire_Price * baseCarControl.upgrageMultiplier);
    }

    private int getPriceVal(float val)
    {
        // Maps a level to a step count that starts at 1 for level 0; the int cast truncates toward
        // zero.
        return (int)((val + 0.1f) * 10);
    }

    /**
    * Inch upgrade to item
    */
    public void inchUpgradeItem(int itemIndex)
    {
        // Index order differs from the field order: 0 engine, 1 nitro, 2 turbo, 3 diskCaliper, 4
        // wheelTire, 5 suspension, 6 composite, 7 shield. Any other index changes nothing but
        // still saves.
        switch (itemIndex)
        {
            case 0:
                // At the cap, the clamp keeps the level at maxItemVal, so an extra call leaves it
                // unchanged.
                engine = Mathf.Clamp(engine + 0.1f, 0, maxItemVal);
                break;
            case 1:
                nitro = Mathf.Clamp(nitro + 0.1f, 0, maxItemVal);
                break;
            case 2:
                turbo = Mathf.Clamp(turbo + 0.1f, 0, maxItemVal);
                break;
            case 3:
                diskCaliper = Mathf.Clamp(diskCaliper + 0.1f, 0, maxItemVal);
                break;
            case 4:
                wheelTire = Mathf.Clamp(wheelTire + 0.1f, 0, maxItemVal);
                break;
            case 5:
                suspension = Mathf.Clamp(suspension + 0.1f, 0, maxItemVal);
                break;
            case 6:
                composite = Mathf.Clamp(composite + 0.1f, 0, maxItemVal);
                break;
            case 7:
                shield = Mathf.Clamp(shield + 0.1f, 0, maxItemVal);
                break;
        }

        save();
    }
}
