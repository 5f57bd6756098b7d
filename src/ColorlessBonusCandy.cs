/*
 * A colorless bonus piece that can be neither swapped nor moved by the player. Its kind comes from
 * ManualStart, and killing a booster-kind piece adds the stored amount to that booster's count.
 */
using UnityEngine;
 
public class ColorlessBonusCandy : BonusCandy
{
    private ItemKind type;
    private SpellKind boosterType;
    private int value;

    public void ManualStart(Cell cell, CellConfig initialConfig, ItemKind type, SpellKind boosterType, int value)
    {
        this.type = type;
        this.value = value;
        
        this.boosterType = boosterType;

        ManualStart(cell, ColorKind.Random, initialConfig);
    }

    public override bool CanSwap(CandyObject b)
    {
        return false;
    }
    
    public override bool CanMoveUser()
    {
        return false;
    }

    public override ItemKind GetKind()
    {
        return type;
    }

    /// <summary>
    /// The booster is credited after the base kill runs; every other kind gets only the base kill.
    /// </summary>
    public override void Kill(int? comboId = null)
    {
		base.Kill (comboId);

		switch (type)
        {
            case ItemKind.BonusBooster:
                GlobalLogic.AddBoosterCount(boosterType, value);
                break;
        }
    }
}
