using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of inactive blokPrefab copies, handed out in FIFO order. VratiSve takes back the objects
/// tagged "Voda".
/// </summary>
public class BazenZaVodu : MonoBehaviour
{
    [SerializeField]
    private Queue<GameObject> blokovi = new Queue<GameObject>();
    [SerializeField]
    private GameObject blokPrefab;

    [SerializeField]
    public int dimenzija;

    public bool Promeni;

    private void Start()
    {
        NapraviRed();
    }

    private void Update()
    {
        if (Promeni)
        {
            Promeni = !Promeni;
            blokovi.Clear();
            NapraviRed();
        }
    }

    private void NapraviRed()              // napravi queue
    {
        for (int i = 0; i < dimenzija; i++)
        {
            GameObject obj = Instantiate(blokPrefab);  // napravi objekat u sceni
            blokovi.Enqueue(obj);                      // stavi objekat u queue
            obj.SetActive(false);                      // UGASI ga
        }
    }

    public GameObject UzmiBlok()           // Ovde je bitan taj objekat, kada u nekoj skripti oslobodi ovaj objekat, izbacuje ga poslednjeg
                                           // tj stavlja ga u queue i vraca
                                           // tzv Ringbuffer
    {
        // Dequeue throws on an empty queue. Callers must not take more than dimenzija blocks
        // without calling VratiSve.
        GameObject objekat = blokovi.Dequeue(); // vadi iz viska objekat
        objekat.SetActive(true);                // paali ga
        return objekat;                         // vrati ga korisniku
    }

    public void VratiSve()
    {
        // FindGameObjectsWithTag returns only active objects, so blocks still waiting in the queue
        // are not enqueued twice.
        GameObject[] objekti = GameObject.FindGameObjectsWithTag("Voda"); // nadji sve objekte sa tom tagom

        foreach(GameObject obj in objekti)
        {
            blokovi.Enqueue(obj);       // udji u queue
            obj.SetActive(false);       // Ugasi ga
        }
    }
}
