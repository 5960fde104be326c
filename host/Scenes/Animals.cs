// The host's part for issue 7, the animal buildings, the animal store and the wild animal (placeholder until that issue).
using UnityEngine;

public static class Animals
{
    public static void Farm()
    {
    }

    public static void Town()
    {
    }

    public static void ChickenCoop()
    {
    }

    public static void Barn()
    {
    }

    public static void Stable()
    {
    }
}
