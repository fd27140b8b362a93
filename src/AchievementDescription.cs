/*
 * Serializable pair of strings holding an achievement's name and description ids.
 */
using System;

[Serializable]
public class AchievementDescription
{
    public string nameStringId;
    public string descriptionStringId;
}
