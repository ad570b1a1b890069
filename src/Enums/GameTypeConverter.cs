/*
 * Maps each category to a localized display name, an image path under Categories, and a localized
 * purchase description.
 */
using Pinocchio.Resources;

namespace Pinocchio.Enums;

public class GameTypeConverter
{
    public string GetNameByGameType(GameType gameType)
    {
        // The discard arm covers Demo and any integer cast to GameType that has no named member,
        // giving an empty string here and in both methods below.
        return gameType switch
        {
            GameType.General => AppRes.General,
            GameType.Movies => AppRes.Movies,
            GameType.Sport => AppRes.Sport,
            GameType.Food => AppRes.Food,
            GameType.Age18 => AppRes.Age18,
            GameType.GeneralKnowledge => AppRes.General_knowledge,
            GameType.Music => AppRes.Music,
            GameType.Party => AppRes.Party,
            GameType.SciFi => AppRes.Adventure_and_sci_fi,
            GameType.WhatYouCanSay => AppRes.What_you_can_say,
            _ => string.Empty
        };
    }

    /// <summary>
    /// Most paths carry the _x2 suffix; SciFi and WhatYouCanSay point at files without it.
    /// </summary>
    public string GetPhotoByGameType(GameType gameType)
    {
        return gameType switch
        {
            GameType.General => "Categories/general_x2.png",
            GameType.Movies => "Categories/movie_x2.png",
            GameType.Sport => "Categories/sport_x2.png",
            GameType.Food => "Categories/food_x2.png",
            GameType.Age18 => "Categories/age18_x2.png",
            GameType.GeneralKnowledge => "Categories/general_knowlage_x2.png",
            GameType.Music => "Categories/music_x2.png",
            GameType.Party => "Categories/party_x2.png",
            GameType.SciFi => "Categories/scifi.png",
            GameType.WhatYouCanSay => "Categories/whatyoucansay.png",
            _ => string.Empty
        };
    }

    /// <summary>
    /// General, Movies, Sport, Food and Music return an empty description, just as Demo and unknown
    /// values do. Only Age18, GeneralKnowledge, Party, SciFi and WhatYouCanSay return resource
    /// text, so an empty result cannot tell a plain category from an unknown one.
    /// </summary>
    public string GetDescriptionByGameType(GameType gameType)
    {
        return gameType switch
        {
            GameType.General => "",
            GameType.Movies => "",
            GameType.Sport => "",
            GameType.Food => "",
            GameType.Age18 => AppRes.Buy_game_age18_description,
            GameType.GeneralKnowledge => AppRes.Buy_game_general_knowlage_description,
            GameType.Music => "",
            GameType.Party => AppRes.Buy_game_party_description,
            GameType.SciFi => AppRes.Buy_game_sci_fi_description,
            GameType.WhatYouCanSay => AppRes.Buy_game_what_you_can_say_description,
            _ => string.Empty
        };
    }
}
