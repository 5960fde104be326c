// The host's part for issue 5, player actions and farming (placeholder until that issue).
using UnityEngine;

public static class Farming
{
    public static void Farm()
    {
    }
}
