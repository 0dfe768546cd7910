/*
 * Holds a player's identity, display name and extrapolated position. The constructor unpacks the
 * location into country and city, then runs handleName. handleName derives the icon and prefixes a
 * bracketed team tag to Name when a team is set, coloring the tag for the local player's team.
 * Rename repeats that step and pushes the new name to every registered label.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerBase
{
    public uint TeamNameID;
    public ulong ID;
    public string Name = string.Empty;
    public string TName = string.Empty;
    public List<UILabel> NameLables = new List<UILabel>();
    public int IconID = 0;
    public int FoodIconID;
    public int BallEffectID;
    public uint Contry;
    public uint City;

    private Vector3 _pos = Vector3.zero;
    public Vector3 DeltaPos = Vector3.zero;

    public PlayerBase()
    {
    }

    public PlayerBase(ulong id, string pname, uint local = 0, uint tname = 0)
    {
        Debuger.Log("PlayerBase----" + id + "--" + pname + "--" + local + "--" + tname);
        ID = id;
        if (pname != null)
        {
            Name = pname;

        }

        TeamNameID = tname;
        handleName();
        // local packs the country in the high 16 bits and the city in the low 16 bits; for
        // example, 0x00050003 gives Contry 5 and City 3.
        Contry = local >> 16;
        City = (local & 0x0000ffff);

    }

    public Vector3 Pos
    {
        get
        {
            // Every read moves _pos along the last step, scaled by frame time. For example, after
            // setting (2,0,0) from (0,0,0), a read with deltaTime 0.02 returns (2.04,0,0). Two
            // reads in the same frame advance it twice.
            _pos += DeltaPos * Time.deltaTime;
            return _pos;
        }
        set
        {
            // The change since the previous set becomes the velocity the getter applies per second
            // of frame time.
            DeltaPos = value - _pos;
            _pos = value;
        }
    }

    public void Rename(string newname)
    {
        Name = newname;
        // Runs after the assignment, so the team tag is prefixed to the new raw name.
        handleName();
        foreach (UILabel lable in NameLables)
        {
            if (lable != null)
            {
                lable.text = Name;
            }
        }
    }

    void handleName()
    {
        if (TeamNameID == 0)
        {
            // The icon comes from the team tag when there is a team, and otherwise from the name.
            IconID = CheckIcon.Instance.CheckIconWithName(Name);
        }
        else
        {
            TName = "[" + LanguageManager.GetLanguage(TeamNameID + "") + "]";
            IconID = CheckIcon.Instance.CheckIconWithName(TName);

            // Only the local player's team gets the colored tag; other teams get the plain tag.
            if (PlayerManager.instance.TeamID == TeamNameID)
            {
                Name = NGUIText.EncodeColor(TName, PlayerManager.TeamColor) + Name;
            }
            else
            {
                Name = TName + Name;
            }
        }
    }

    public void AddLable(UILabel lable)
    {
        NameLables.Add(lable);
    }

    public void RemoveLabel(UILabel lable)
    {
        NameLables.Remove(lable);
    }

}
