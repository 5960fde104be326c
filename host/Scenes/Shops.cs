// The host's part for issue 6, the store, the chest and the inventory windows (placeholder until that issue).
using UnityEngine;

public static class Shops
{
    public static void House()
    {
    }

    public static void Town()
    {
    }
}
