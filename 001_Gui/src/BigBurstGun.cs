using UnityEngine;

// A burst gun with several barrels that take turns, one shot each.
public class BigBurstGun : BurstGun
{
    public Transform[] Barrels;

    private int nextBarrel;

    protected override Vector3 GetShotOrigin()
    {
        if (Barrels == null || Barrels.Length == 0)
        {
            return base.GetShotOrigin();
        }
        Transform barrel = Barrels[nextBarrel];
        nextBarrel = (nextBarrel + 1) % Barrels.Length;
        return barrel.position;
    }
}
