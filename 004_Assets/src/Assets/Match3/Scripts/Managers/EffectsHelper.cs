/*
 * A scene component that registers itself in Catalogue.effectsHelper on Awake and holds effect
 * prefabs assigned in the editor. The invoke methods turn game counts into popups through
 * Transition.popup, most of them only for one exact value. getEffect maps an effect type to one of
 * the prefabs.
 */
using UnityEngine;

using Assets.Match3.Scripts.Constants;
using Assets.Match3.Scripts.Utilities;
 
using Math3Bridge.Utilities;

namespace Assets.Match3.Scripts.Managers
{
public class EffectsHelper : MonoBehaviour
{
	
	public DisplayObject coinTrail;
	
	public DisplayObject stepsToBombTrail;

	public DisplayObject moveToTargetTrail;

	public DisplayObject bombToSunTrail;
	
	public DisplayObject removedByBomb;
	
	public DisplayObject swapRight;
		
	public DisplayObject swapBottom; 
	
	public DisplayObject swapLeft; 
	
	public DisplayObject swapTop; 

	public DisplayObject destroyerTrail;

	public DisplayObject destroyerTrailEnd;

	public const int COIN = 0, STEPS_TO_BOMP = 1, MOVE_TO_TARGET = 2, BOMB_TO_SUN = 3;

	public void invokeReshuffleEvent()
	{
        showPopup (EffectType.POPUP_RESHUFFLE);
	}
	
	public void invokeMatchesTotalEvent(int amount)
	{
        // Only stacks of exactly 3, 4 or 5 show a popup; any other amount shows nothing.
        switch (amount)
        {
            case 3:
                this.showPopup(EffectType.POPUP_THREE_MATCHES_STACK);
                break;
            case 4:
                this.showPopup(EffectType.POPUP_FOUR_MATCHES_STACK);
                break;
            case 5:
                this.showPopup(EffectType.POPUP_FIVE_MATCHES_STACK);
                break;
        }
	}
	
	public void invokeMatchesEvent(int amount, Point position)
	{
		
	}
	
	public void invokeTwoSunsEvent(Point position)
	{
        showPopup(EffectType.POPUP_TWO_SUNS_STACK.init(null, null, position));
	}
	
	public void invokeBombCreationEvent(int size, Point position)
	{ 
        // Only size 7 shows a popup, placed at position.
        switch (size)
        {
            case 7:
                showPopup(EffectType.POPUP_RED_BOMB.init(null, null, position));
                break;
        }
	}
	
	public void invokeBombExplosionEvent(int amount)
	{
        // Only an amount of exactly 5 shows a popup.
        switch (amount)
        {
            case 5:
                showPopup(EffectType.POPUP_BOMB_STACK);
                break;
        }
    }
	
	public void invokeCompleteTargetsEvent(int amount)
	{
        // Only an amount of exactly 11 shows a popup.
        switch (amount)
        {
            case 11:
                showPopup(EffectType.POPUP_MANY_TARGETS_STACK);
                break;
        }
    }

	public void invokeBombsComboEvent(int amount, Point position)
	{
        // Amounts over 20 are labelled 20Plus, amounts from 2 to 20 show the number itself (7
        // gives "7"), and 1 or less shows nothing.
        if (amount > 20)
        {
            showPopup(EffectType.POPUP_BOMB_COMBO.init(null, "20Plus", position));
        }
        else if (amount > 1)
        {
            showPopup(EffectType.POPUP_BOMB_COMBO.init(null, amount.ToString(), position));
        }
    }

    void showPopup(EffectType type)
    {
        Transition.popup(type, null, null);
    }

	public DisplayObject getEffect(EffectType type)
	{
		// Types are matched by name, not by reference, so any EffectType sharing a name maps to
		// the same prefab; an unknown name returns null. The BLOW angles map 0 to top, 90 to
		// right, 180 to bottom and 270 to left.
		DisplayObject effect = null;

		if (type.name == EffectType.MOVE_TO_COINS.name)
		{
			effect = coinTrail;

		}
		else if (type.name == EffectType.MOVE_TO_TARGET.name)
		{
			effect = moveToTargetTrail;
		}
		else if (type.name == EffectType.BOMB_EXPLOSION.name)
		{	
			effect = removedByBomb;
		}
		else if (type.name == EffectType.BOMB_TO_SUN_TRAIL.name)
		{	
			effect = bombToSunTrail;
		}
		else if (type.name == EffectType.BLOW_0.name)
		{	
			effect = swapTop;
		}
		else if (type.name == EffectType.BLOW_90.name)
		{	
			effect = swapRight;
		}
		else if (type.name == EffectType.BLOW_180.name)
		{	
			effect = swapBottom;
		}
		else if (type.name == EffectType.BLOW_270.name)
		{	
			effect = swapLeft;
		}
		else if (type.name == EffectType.DESTROYER_EXPLOSION.name)
		{	
			effect = destroyerTrail;
		}
		else if (type.name == EffectType.DESTROYER_EXPLOSION_END.name)
		{	
			effect = destroyerTrailEnd;
		}

		return effect;
	}
	
	public void Awake()
	{
		// Each Awake overwrites the registration, so Catalogue holds the last helper to awaken.
		Catalogue.effectsHelper = this;	
	}
}

}
