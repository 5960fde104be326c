// The host's part for issue 8, buildings and furnishing (placeholder until that issue).
using UnityEngine;

public static class Buildings
{
    public static void Farm()
    {
    }

    public static void House()
    {
    }

    public static void Town()
    {
    }
}
