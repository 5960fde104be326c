// The host's part for issue 10, the mine, fishing, mushrooms, the scooter and the waterfall (placeholder until that issue).
using UnityEngine;

public static class Mine
{
    public static void Farm()
    {
    }

    public static void Town()
    {
    }

    public static void Scene()
    {
    }

    public static void Waterfall()
    {
    }
}
