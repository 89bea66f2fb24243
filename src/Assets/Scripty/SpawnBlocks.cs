/*
 * Every physics step, spawns one object from the pool tagged Blok at this object's position.
 */
using UnityEngine;

public class SpawnBlocks : MonoBehaviour
{
    private wObjectPool wObjectPool;
    private void Start()
    {
        wObjectPool = wObjectPool.Instanca;
    }

    private void FixedUpdate()
    {
        wObjectPool.Instanca.SpawnIzBazena("Blok", transform.position, Quaternion.identity);
    }
}
