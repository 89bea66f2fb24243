/*
 * Builds one of four named scenes in code, as Unity would load it: it creates GameObjects, adds
 * components, fills their fields and then hands over to Engine.Load. Ucitaj must call Engine.Reset
 * before anything is created, and must set up the inactive Sabloni parent before a builder runs,
 * since Sablon parents every template there. Private serialized fields are filled by reflection
 * through Serijalizuj, and public ones are set directly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Pravi objekte scene onako kako ih Unity ucitava iz scene, pa ih ucitava kroz petlju frejmova zamene za Unity.
public static class Scena
{
    private static Transform sabloni;

    public static void Ucitaj(string ime)
    {
        // Reset runs before any object is made, since every GameObject adds itself to Engine's
        // object list in its constructor.
        Engine.Reset();
        sabloni = new GameObject("Sabloni").transform;       // prefab nije u sceni: sabloni su pod neaktivnim objektom
        // Objects under this inactive parent are not active in the hierarchy, so Find,
        // FindGameObjectsWithTag and dump skip the templates, while a clone from Instantiate has
        // no parent and is active.
        sabloni.gameObject.SetActive(false);
        switch (ime)
        {
            case "GenerisiTeren": NapraviGenerisiTeren(); break;
            case "StvoriBlokove": NapraviStvoriBlokove(); break;
            case "CreateTerrain": NapraviCreateTerrain(); break;
            case "CreateTerrain2": NapraviCreateTerrain2(); break;
            // Program calls Ucitaj outside its try block, so an unknown name ends the run with
            // this exception and Load never runs.
            default: throw new ArgumentException("Nepoznata scena: " + ime);
        }
        Engine.Load();
    }

    private static void NapraviGenerisiTeren()
    {
        BazenZaBlokove teren = Bazen("BazenZaBlokoveTerena", "Teren", 40000);      // bazeni pre GenerisiTeren, da njihov Start ide prvi
        BazenZaBlokove voda = Bazen("BazenZaBlokoveVode", "Voda", 2500);
        BazenZaBlokove bocnaVoda = Bazen("BazenZaBlokoveBocneVode", "BocnaVoda", 10000);

        // Adding a RectTransform replaces the object's Transform, so the returned component is the
        // panel's own transform and dump shows its anchored position.
        Transform panel = Objekat<RectTransform>("Panel");
        panel.gameObject.AddComponent<SkloniUI>();
        Transform traka = new GameObject("TrakaZaUcitavanje").transform;
        Objekat<Slider>("Traka").transform.SetParent(traka);
        Objekat<Text>("BrojUcitanihBlokova").transform.SetParent(traka);
        foreach (string unos in new[] { "SkalaUnos", "PomerajUnos", "DimenzijaUnos", "SeedUnos", "NivoUnos", "OktaveUnos", "OktPomerajUnos",
            "OktSkalaUnos", "NadmorskiNivoUnos", "BTerenUnos", "BVodaUnos", "BBocnaVodaUnos" })
        {
            Objekat<InputField>(unos).transform.SetParent(panel);
        }
        Slider vremenskiPomeraj = Objekat<Slider>("VremenskiPomeraj");
        // Slider.value is clamped to [minValue, maxValue], so any value set on this slider stays
        // within [0, 0.5].
        vremenskiPomeraj.maxValue = 0.5f;
        vremenskiPomeraj.transform.SetParent(panel);

        // The Image and GenerisiTeren hold this same Material object, so dump prints, as gray
        // rows, whatever Texture2D ends up as its mainTexture.
        Material perlinovSum = new Material();
        Image slika = Objekat<Image>("PerlinovSumImage");
        slika.material = perlinovSum;

        GenerisiTeren generisiTeren = Objekat<GenerisiTeren>("GenerisiTeren");
        generisiTeren.BazenZaBlokove = teren;
        generisiTeren.BazenZaVodu = voda;
        generisiTeren.BazenZaBocnuVodu = bocnaVoda;
        generisiTeren.PerlinovSum = perlinovSum;
        generisiTeren.PerlinovSumImage = slika.gameObject;

        Camera kamera = Objekat<Camera>("Kamera");
        kamera.transform.position = new Vector3(25f, 200f, -50f);
        kamera.gameObject.AddComponent<CameraMovement>().Kamera = kamera;
    }

    private static void NapraviStvoriBlokove()
    {
        Objekat<InputField>("BTerenUnos");
        BazenZaBlokove blokPool = Bazen("BazenZaBlokoveTerena", "Teren", 20000);
        BazenZaVodu blokPool2 = Objekat<BazenZaVodu>("BazenZaVodu");
        Serijalizuj(blokPool2, "blokPrefab", Sablon("Voda", "Voda"));
        blokPool2.dimenzija = 2500;

        Objekat<Text>("Count");
        Objekat<Slider>("Slider");
        Objekat<Image>("BG");
        Objekat<Image>("F");
        Objekat<InputField>("SkalaInput").gameObject.AddComponent<SkalaInput>();
        Objekat<InputField>("DimenzijaInput").gameObject.AddComponent<DimenzijaInput>();

        StvoriBlokove stvoriBlokove = Objekat<StvoriBlokove>("StvoriBlokove");
        stvoriBlokove.BlokPool = blokPool;
        stvoriBlokove.BlokPool2 = blokPool2;
    }

    private static void NapraviCreateTerrain()
    {
        GameObject blok = Sablon("Block", "Block");
        blok.AddComponent<BoxCollider>();
        blok.AddComponent<ForceInvis>();
        CreateTerrain createTerrain = Objekat<CreateTerrain>("CreateTerrain");
        createTerrain.BuildingBlock = blok;
        // The list is set here because Unity's loader gives a serialized public list an empty list
        // rather than null.
        createTerrain.gameObjects = new List<GameObject>();

        Camera kamera = Objekat<Camera>("Kamera");
        kamera.transform.position = new Vector3(25f, 80f, 25f);
        kamera.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        kamera.gameObject.AddComponent<CamCollider>();

        ColorLerp kocka = Objekat<MeshRenderer>("Kocka").gameObject.AddComponent<ColorLerp>();
        kocka.transform.position = new Vector3(-5f, 0f, -5f);
        kocka.startColor = new Color(1f, 0f, 0f);
        kocka.endColor = new Color(0f, 0f, 1f);
    }

    private static void NapraviCreateTerrain2()
    {
        GameObject blok = Sablon("Blok", "Blok");
        CreateTerrain2 blokTeren = blok.AddComponent<CreateTerrain2>();
        // Clones copy their scripts member by member, so every block made from this template
        // shares this one gameObjects list.
        blokTeren.dimenzija = 0;
        blokTeren.gameObjects = new List<GameObject>();
        Objekat<wObjectPool>("wObjectPool").bazeni = new List<wObjectPool.Bazen>
        {
            new wObjectPool.Bazen { tag = "Blok", blok = blok, dimenzija = 2600 }
        };
        Objekat<CreateTerrain2>("CreateTerrain2").gameObjects = new List<GameObject>();
        Objekat<SpawnBlocks>("SpawnBlocks").transform.position = new Vector3(-10f, 0f, -10f);
    }

    private static T Objekat<T>(string ime) where T : Component, new()
    {
        return new GameObject(ime).AddComponent<T>();
    }

    private static GameObject Sablon(string ime, string tag)
    {
        GameObject blok = new GameObject(ime) { tag = tag };
        blok.AddComponent<MeshRenderer>();
        blok.transform.SetParent(sabloni);
        return blok;
    }

    /// <summary>
    /// The template's name and tag both equal tip; e.g. Bazen("BazenZaBlokoveVode", "Voda", 2500)
    /// gives an object BazenZaBlokoveVode whose blokOriginal is a template under Sabloni named and
    /// tagged Voda, with dimenzija 2500.
    /// </summary>
    private static BazenZaBlokove Bazen(string ime, string tip, int velicina)
    {
        BazenZaBlokove bazen = Objekat<BazenZaBlokove>(ime);
        Serijalizuj(bazen, "blokOriginal", Sablon(tip, tip));
        bazen.dimenzija = velicina;
        return bazen;
    }

    // Unity-jev ucitavac postavlja i privatna [SerializeField] polja.
    private static void Serijalizuj(object komponenta, string polje, object vrednost)
    {
        // These flags find a non-public instance field but not a private one declared in a base
        // class; a misspelled name gives null, and the call then throws NullReferenceException.
        komponenta.GetType().GetField(polje, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(komponenta, vrednost);
    }
}
