/*
 * Implemented by pooled objects; wObjectPool calls OnObjectSpawn each time it spawns one.
 */
using UnityEngine;

public interface IBlokIzBazena
{
    void OnObjectSpawn();
}
