/*
 * Serializable record for one activity-center entry and its time window.
 */
using System;

[Serializable]
public class ActiveCenterBean
{
    public int Id;
    public string SpriteName;
    public string SpriteUrl;
    public string Url;
    public DateTime StartTime;
    public DateTime EndTime;
}
