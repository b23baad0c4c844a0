/*
 * Serializable record of one leaderboard row holding the player UID, name, score, rank id,
 * hero-and-weapon text and award text; the name-and-score constructor leaves the other fields at
 * their defaults.
 */
using System;
using UnityEngine;

[Serializable]
public class RankBean {

    [SerializeField]
    public string UID;
    [SerializeField]
    public string _name;
    [SerializeField]
    public int _score;
    [SerializeField]
    public int _id;
    [SerializeField]
    public string _heroandweapon;
    [SerializeField]
    public string _awardContent;

    public RankBean() { }
    public RankBean(int ID, string Uid, string Name, int Score, string heroAndWeapon)
    {
        _id = ID;
        UID = Uid;
        _name = Name;
        _score = Score;
        _heroandweapon = heroAndWeapon;
    }
    public RankBean(string Name, int Score)
    {
        _name = Name;
        _score = Score;
    }
}
