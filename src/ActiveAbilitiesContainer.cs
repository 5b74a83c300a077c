/*
 * Tracks which active abilities are unlocked and which one is selected, and fires the selected
 * one. Adding a new ability also selects it. ExecuteSelected checks that the selection is still in
 * the list, then sets the "OnAbility" trigger on the controller's Animator and raises
 * OnAbilityExecute with the selected type.
 */
using System;
using System.Collections.Generic;
using PeldaTia;
using UnityEngine;

public class ActiveAbilitiesContainer
{
	public event Action<PeldaTia.ActiveAbilityType> OnAbilityExecute;
	
	private Animator animator;

	private List<ActiveAbilityType> abilities = new List<ActiveAbilityType>();

	/// <summary>
	/// Starts as areaAttack even before that type is added, so ExecuteSelected does nothing until
	/// it is.
	/// </summary>
	private ActiveAbilityType selectedType = ActiveAbilityType.areaAttack;

	public ActiveAbilitiesContainer(Transform tpcController)
	{
		this.animator = tpcController.GetComponent<Animator>();
	}

	public void Add(ActiveAbilityType type)
	{
		if(this.abilities.Contains(type))
		{
			return;
		}
		this.abilities.Add(type);
		this.selectedType = type;
	}

	public void Remove(ActiveAbilityType type)
	{
		if(this.abilities.Contains(type))
		{
			this.abilities.Remove(type);
			// When the selected ability is removed, the selection falls back to the most recently
			// added ability that remains.
			if(this.selectedType == type)
			{
				// If no abilities remain, the selection keeps the removed type, and
				// IsAbilityActive then rejects it.
				if(this.abilities.Count > 0)
				{
					this.selectedType = this.abilities[this.abilities.Count - 1];
				}
				
			}
		}
	}

	public void SetSelected(ActiveAbilityType type)
	{
		if(this.abilities.Contains(type))
		{
			this.selectedType = type;
		}
	}

	public bool IsAbilityActive(ActiveAbilityType type)
	{
		if(this.abilities.Contains(type))
		{
			return true;
		}
		return false;
	}

	public void ExecuteSelected()
	{
		if(!IsAbilityActive(selectedType))
		{
			return;
		}
		
		Debug.Log("ActiveAbilityStartExecute -> " + this.selectedType);
		if(this.animator != null)
		{
			this.animator.SetTrigger("OnAbility");
		}

		if(this.OnAbilityExecute != null)
		{
			this.OnAbilityExecute(this.selectedType);
		}
	}
}
