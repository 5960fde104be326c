// The host's part for issue 9, the villagers and the story events (placeholder until that issue).
using UnityEngine;

public static class Villagers
{
    public static void Town()
    {
    }
}
