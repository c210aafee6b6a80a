using System;
using garvoVo.Logic.RENRATRO.Model;
using UnityEngine;

/// <summary>A faction of the faction-choice grid (PlayersManager): the faction and its button, hidden when the faction cannot be chosen.</summary>
[Serializable]
public class FactionButton
{
    public FactionType FactionType;
    public GameObject Object;
}
