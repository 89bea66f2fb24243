using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton with one ring-buffer queue per tag. All objects are created inactive in Start.
/// </summary>
public class wObjectPool : MonoBehaviour
{
    [System.Serializable]
    public class Bazen
    {
        public string tag;
        public GameObject blok;
        public int dimenzija;
    }

    public List<Bazen> bazeni;
    public Dictionary<string, Queue<GameObject>> recnikBazena;

    public static wObjectPool Instanca;

    // Singlenton: ne treba u scenu zvati objekat, dostupna je svakom skriptu
    private void Awake() 
    {
        // Set in Awake so other scripts can read it in Start. A second instance overwrites it.
        Instanca = this;
    }
    private void Start()
    {
        recnikBazena = new Dictionary<string, Queue<GameObject>>();

        // svaki bazen u listi bazeni
        foreach (Bazen bazen in bazeni)
        {
            // napravi queu
            Queue<GameObject> queue = new Queue<GameObject>();

            // ispuni queue sa nadjenim objektima
            for (int i = 0; i < bazen.dimenzija; i++)
            {
                // Instantiraj objekat u scenu
                GameObject obj = Instantiate(bazen.blok);
                obj.SetActive(false);
                queue.Enqueue(obj); // stavi u queue
            }

            // dodaj u recnik bazena
            recnikBazena.Add(bazen.tag,queue);
        }
    }

    // munja brza spawn metoda
    public GameObject SpawnIzBazena (string tag, Vector3 position, Quaternion rotation)
    {
        // nije nasao recnik sa tim tagom info llog
        if(!recnikBazena.ContainsKey(tag))
        {
            Debug.LogWarning("Bazen sa tagom " + tag + " ne postoji.");
            // Callers receive null for an unknown tag.
            return null;
        }

        // rad objekta: ispadna se iz queuea recnika baze
        GameObject obj = recnikBazena[tag].Dequeue();
        obj.SetActive(true);
        obj.transform.position = position;
        obj.transform.rotation = rotation;

        IBlokIzBazena spawnObj = obj.GetComponent<IBlokIzBazena>();
        spawnObj.OnObjectSpawn();

        // i na kraju se vraca u queue. taj objekat je skroz isti bio negde u bazenu ili queueu
        recnikBazena[tag].Enqueue(obj);

        // vraca objekat koji je generisan
        return obj;

    }
}
