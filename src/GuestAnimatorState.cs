/*
 * Reacts to guest animator states. Entering Eating gives the guest a knife and fork, and leaving
 * an eating or drinking state reports the end of the meal. Leaving Irritation frees the guest's
 * stool and makes the guest leave, and leaving Scared also makes the guest leave. The animator may
 * sit on the guest or on one of its children, so the code checks the "Guest" tag on the object or
 * on its parent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuestAnimatorState: StateMachineBehaviour
{
  public override void OnStateEnter (Animator animator,AnimatorStateInfo stateInfo,int layerIndex)
  {
    // Only an animator on the guest-tagged object itself gets the items.
    if ( stateInfo.IsName("Eating") && animator.gameObject.tag=="Guest" )
    {
      GuestController guestController=animator.gameObject.GetComponent<GuestController>();
      if ( guestController!=null )
      {
        guestController.EnableItems(new List<ItemDescription.ItemType> { ItemDescription.ItemType.Knife, ItemDescription.ItemType.Fork });
      }
    }
  }

  /*
   * Funkcja odprwana w momcie zakończendia(Exit) stanu w animatorze
   */ 
  public override void OnStateExit (Animator animator,AnimatorStateInfo stateInfo,int layerIndex)
  {
    DebugStateInfoName(stateInfo);
    if ( stateInfo.IsName("Eating")||stateInfo.IsName("EatingEnd")||stateInfo.IsName("Drinking") )
    {
      if ( animator.gameObject.tag=="Guest" )
      {
        GuestController guestController=animator.gameObject.GetComponent<GuestController>();
        if ( guestController!=null )
        {
          guestController.EatingEnd();
        }
      }
      else if ( animator.transform.parent.gameObject.tag=="Guest" )
      {
        GuestController guestController=animator.transform.parent.gameObject.GetComponent<GuestController>();
        if ( guestController!=null )
        {
          guestController.EatingEnd();
        }
      }
    }
    else if ( stateInfo.IsName("Irritation") )
    {
      // Expects this animator to sit on a child of the guest. It searches every table for the
      // stool holding the parent guest and frees the first one found.
      TableController[] tables=FindObjectsOfType<TableController>();
      foreach ( TableController table in tables )
      {
        if ( (table.Stools.Exists(x => x.Guest!=null && x.Guest.Equals(animator.gameObject.transform.parent.gameObject))) )
        {
          table.LeaveTable(animator.gameObject.transform.parent.gameObject);
          break;
        }
      }
      animator.transform.parent.gameObject.GetComponent<GuestController>().LeaveScene();
    }
    else if ( stateInfo.IsName("Scared") )
    {
      // A Scared animator may sit on a child of the guest or on the guest itself, which may have
      // an untagged parent of its own.
      if ( animator.transform.parent!=null )
      {
        if ( animator.transform.parent.gameObject.tag=="Guest" )
        {
          animator.transform.parent.gameObject.GetComponent<GuestController>().LeaveScene();
        }
        else
        {
          animator.gameObject.GetComponent<GuestController>().LeaveScene();
        }
      }
      else
      {
        animator.gameObject.GetComponent<GuestController>().LeaveScene();
      }
    }

  }

  /// <summary>
  /// Logging only; it also reports EatingStart, which OnStateExit does not otherwise handle.
  /// </summary>
  private void DebugStateInfoName (AnimatorStateInfo stateInfo)
  {
    if ( stateInfo.IsName("EatingEnd") )
    {
      DebugHelper.Log(">>> GuestAnimatorState.AnimatorStateInfo.name = EatingEnd");
    }
    else if ( stateInfo.IsName("Eating") )
    {
      DebugHelper.Log(">>> GuestAnimatorState.AnimatorStateInfo.name = Eating");
    }
    else if ( stateInfo.IsName("EatingStart") )
    {
      DebugHelper.Log(">>> GuestAnimatorState.AnimatorStateInfo.name = EatingStart");
    }
  }
}
