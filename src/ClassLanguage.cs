using System;

/// <summary>
/// One text in each of the game's languages, indexed by sc_game.language.
/// </summary>
[Serializable]
public class ClassLanguage
{
    public string[] language;
}
