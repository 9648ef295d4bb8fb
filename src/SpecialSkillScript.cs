/*
 * Gives each fighter object its special skill. Awake finds the owning player through the object's
 * tag and builds the matching activator, Update advances it every frame, and FireSpecialSkill
 * triggers it. GameControllerSingleplayer reads the activator through SpecialSkillActivator and
 * enables it on recharge.
 */
using System;
using UnityEngine;

public class SpecialSkillScript : MonoBehaviour
{
    private GLSpecialSkill specialSkillActivator;

    private GLPlayer player;

    // Use this for initialization
    void Awake()
    {
        // RagdollScript, the component before this one on every fighter, has already tagged the
        // object with its owner's id in its own Awake.
        int id = Convert.ToInt32(gameObject.tag);

        GLPlayer owner = null;
        GameController.Instance.Players.TryGetValue(id, out owner);

        // With no player for the tag, the object gets no skill, and Update and FireSpecialSkill
        // then do nothing.
        if (owner == null)
        {
            return;
        }

        int skillId = owner.SpecialSkillId;
        int specialLvl = owner.SpecialLvl;

        // Skill ids 0, 1 and 2 select power ball, shield and invisibility at the owner's special
        // level; any other id leaves no activator.
        switch (skillId)
        {
            case 0:
                specialSkillActivator = new GLSpecialSkillPowerBall(specialLvl, owner);
                break;
            case 1:
                specialSkillActivator = new GLSpecialSkillShield(specialLvl, owner);
                break;
            case 2:
                specialSkillActivator = new GLSpecialSkillInvisible(specialLvl, owner);
                break;
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (specialSkillActivator != null)
        {
            specialSkillActivator.Update();
        }
    }

    public void FireSpecialSkill()
    {
        if (player != null)
        {
            Debug.Log("special fired " + player.PlayerId);
        }
        else
        {
            Debug.Log("special fired  null");
        }

        if (specialSkillActivator != null)
        {
            specialSkillActivator.Fire();
        }
    }

    public GLSpecialSkill SpecialSkillActivator
    {
        get
        {
            return specialSkillActivator;
        }
    }
}
