/*
 * Question categories; Demo is fixed at 99, apart from the others.
 */
namespace Pinocchio.Enums;

public enum GameType
{
    General,
    Movies,
    Sport,
    Food,
    Age18,
    GeneralKnowledge,
    Music,
    Party,
    SciFi,
    WhatYouCanSay,
    Demo = 99
}
