/*
 * Keeps a pool of inactive copies of one block prefab, with the pool's kind taken from the
 * prefab's name ("Teren", "Voda" or "BocnaVoda"). That kind selects the parent container, the size
 * input field and the tag. Start fills the queue, UzmiBlok hands out blocks by dequeuing and
 * activating them, and VratiSve takes active tagged blocks back. PromeniVelicinu reads a new size
 * from the UI and sets the Promeni flag. On the next Update, the flag destroys the container's
 * children and rebuilds the queue at the new size.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Nothing is created or destroyed when Tip matches none of the three kinds. NapraviRed only logs
/// in that case, and UnistiSve has no default branch.
/// </summary>
public class BazenZaBlokove : MonoBehaviour
{
    [SerializeField]
    private GameObject blokOriginal;
    [SerializeField]
    public int dimenzija;
    
    /// <summary>
    /// Holds only inactive blocks waiting to be handed out; blocks given out by UzmiBlok are not
    /// tracked here until VratiSve enqueues them again.
    /// </summary>
    [SerializeField]
    private Queue<GameObject> blokovi = new Queue<GameObject>();
    public string Tip = "";

    public bool Promeni;

    /// <summary>
    /// The containers are looked up by name before Start runs, because NapraviRed needs them there.
    /// The size field that matches this object's name is then shown with the size set in the
    /// Inspector.
    /// </summary>
    void Awake()
    {
        BazenZaBlokoveTerena = GameObject.Find("BazenZaBlokoveTerena");
        BazenZaBlokoveVode = GameObject.Find("BazenZaBlokoveVode");
        BazenZaBlokoveBocneVode = GameObject.Find("BazenZaBlokoveBocneVode");
        if (this.name == "BazenZaBlokoveTerena")
        {
            GameObject.Find("BTerenUnos").GetComponent<InputField>().text = dimenzija.ToString();
        }
        if (this.name == "BazenZaBlokoveVode")
        {
            GameObject.Find("BVodaUnos").GetComponent<InputField>().text = dimenzija.ToString();
        }
        if (this.name == "BazenZaBlokoveBocneVode")
        {
            GameObject.Find("BBocnaVodaUnos").GetComponent<InputField>().text = dimenzija.ToString();
        }
        
    }
    private void Start()
    {
        // The prefab's name decides the pool's kind, so it must be exactly one of the three known
        // kinds.
        Tip = blokOriginal.name;
        NapraviRed();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is cleared first so the rebuild happens once per request.
        if (Promeni)
        {
            // Two PromeniVelicinu calls in the same frame toggle the flag back and cancel the
            // rebuild.
            Promeni = !Promeni;
            UnistiSve(Tip);
            // Destroy only removes the children at the end of the frame, so the queue is cleared
            // here to drop its references before new blocks are added.
            blokovi.Clear();
            NapraviRed();
        }
    }
    void UnistiSve(string tip)
    {
        switch (tip)
        {
            case "Teren":
                
                foreach (Transform child in BazenZaBlokoveTerena.transform)
                {
                    Debug.Log("Unistavam: " + child.name);
                    Destroy(child.gameObject);
                }
                break;
            case "Voda":
                foreach (Transform child in BazenZaBlokoveVode.transform)
                {
                    Debug.Log("Unistavam: " + child.name);
                    Destroy(child.gameObject);
                }
                break;
            case "BocnaVoda":
                foreach (Transform child in BazenZaBlokoveBocneVode.transform)
                {
                    Debug.Log("Unistavam: " + child.name);
                    Destroy(child.gameObject);
                }
                break;
        }
    }
    /// <summary>
    /// Creates dimenzija inactive copies under the matching container. For example, Tip "Teren"
    /// with dimenzija 100 gives 100 hidden blocks named "Teren" in the queue.
    /// </summary>
    void NapraviRed() 
    {
        switch (Tip)
        {
            case "Teren":
                for (int i = 0; i < dimenzija; i++)
                {
                    GameObject t = Instantiate(blokOriginal);
                    t.name = Tip;
                    t.transform.SetParent(BazenZaBlokoveTerena.transform);
                    blokovi.Enqueue(t);
                    t.SetActive(false);
                }
                break;
            case "Voda":
                for (int i = 0; i < dimenzija; i++)
                {
                    GameObject t = Instantiate(blokOriginal);
                    t.name = Tip;
                    t.transform.SetParent(BazenZaBlokoveVode.transform);
                    blokovi.Enqueue(t);
                    t.SetActive(false);
                }
                break;
            case "BocnaVoda":
                for (int i = 0; i < dimenzija; i++)
                {
                    GameObject t = Instantiate(blokOriginal);
                    t.name = Tip;
                    t.transform.SetParent(BazenZaBlokoveBocneVode.transform);
                    blokovi.Enqueue(t);
                    t.SetActive(false);
                }
                break;
            default:
                {
                    Debug.Log("Nepoznat tip unet. Poznati tipovi bazena: Teren; Voda; BocnaVoda;");
                    break;
                }
        }
    }
    /// <summary>
    /// int.Parse throws a FormatException if the field text is not a whole number, and dimenzija is
    /// then left unchanged.
    /// </summary>
    public void PromeniVelicinu()
    {
        if (Tip == "Teren")
        {
            dimenzija = int.Parse(GameObject.Find("BTerenUnos").GetComponent<InputField>().text);
        }
        
        if (Tip =="Voda")
        {  
            dimenzija = int.Parse(GameObject.Find("BVodaUnos").GetComponent<InputField>().text);
        }
        if (Tip =="BocnaVoda")
        {
            dimenzija = int.Parse(GameObject.Find("BBocnaVodaUnos").GetComponent<InputField>().text);
        }
        
        Promeni = !Promeni;
    }

    /// <summary>
    /// Queue.Dequeue throws an InvalidOperationException once all dimenzija blocks have been handed
    /// out and none returned.
    /// </summary>
    public GameObject UzmiBlok()
    {
        GameObject t = blokovi.Dequeue();
        t.SetActive(true);
        return t;
    }

    private GameObject BazenZaBlokoveTerena;
    private GameObject BazenZaBlokoveVode;
    private GameObject BazenZaBlokoveBocneVode;

    /// <summary>
    /// FindGameObjectsWithTag only returns active objects, so blocks still waiting in the queue are
    /// not found and enqueued twice. Blocks must carry a tag equal to Tip, and each is renamed in
    /// case its name was changed while in use.
    /// </summary>
    public void VratiSve()
    {
        switch (Tip)
        {
            case "Teren":
                GameObject[] pom = GameObject.FindGameObjectsWithTag(Tip);
                for (int i = 0; i < pom.Length; i++)
                {
                    GameObject t = pom[i];
                    t.name = "Teren";
                    blokovi.Enqueue(t);
                    t.SetActive(false);
                }
                break;
            case "Voda":
                pom = GameObject.FindGameObjectsWithTag(Tip);
                for (int i = 0; i < pom.Length; i++)
                {
                    GameObject t = pom[i];
                    t.name = "Voda";
                    blokovi.Enqueue(t);
                    t.SetActive(false);
                }
                break;
            case "BocnaVoda":
                pom = GameObject.FindGameObjectsWithTag(Tip);
                for (int i = 0; i < pom.Length; i++)
                {
                    GameObject t = pom[i];
                    t.name = "BocnaVoda";
                    blokovi.Enqueue(t);
                    t.SetActive(false);
                }
                break;
            default:
                Debug.Log("Nepoznat tip unet. Poznati tipovi bazena: Teren; Voda; BocnaVoda;");
                break;
        }
    }
}
