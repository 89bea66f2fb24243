/*
 * Runs one text command on the running scene, chosen by its first word. "keys" and "mouse"
 * overwrite the static Input state, "frames" plays engine frames one at a time, and "dump" writes
 * what each object active in the hierarchy shows. "set" and "call" both go through Komponenta,
 * which splits "Object.member" and returns the first component of that object that has the member.
 * "set" then converts the text and writes a field or property, while "call" invokes a public
 * parameterless method. Bad arguments throw, and the caller reports the exception.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

// Komande sa ulaza: tasteri, mis, unos u UI polja, pozivi dugmadi, frejmovi i ispis onoga sto bi ekran pokazao.
public static class Komande
{
    public static void Izvrsi(string linija, TextWriter izlaz)
    {
        string[] reci = linija.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (reci.Length == 0)
        {
            return;
        }
        switch (reci[0])
        {
            case "keys":
                Input.heldKeys.Clear();
                // Each "keys" line replaces the whole held set, so a key must be listed again to
                // stay held and a bare "keys" releases all of them; a repeated name is kept once.
                Input.heldKeys.UnionWith(reci.Skip(1));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(reci[1], CultureInfo.InvariantCulture), float.Parse(reci[2], CultureInfo.InvariantCulture), 0f);
                break;
            case "set":
                // The value is the rest of the line joined by single spaces, so "set Obj.text a
                // b" stores "a b".
                Postavi(reci[1], string.Join(" ", reci.Skip(2)));
                break;
            case "call":
                Component dugme = Komponenta(reci[1], (tip, ime) => tip.GetMethod(ime, Type.EmptyTypes) != null, out string metoda);
                // Invoke wraps any exception the method throws in a TargetInvocationException,
                // which is why Program prints the inner exception.
                dugme.GetType().GetMethod(metoda, Type.EmptyTypes).Invoke(dugme, null);
                break;
            case "frames":
                for (int i = int.Parse(reci[1]); i > 0; i--)
                {
                    Engine.PlayFrame();
                }
                break;
            case "dump":
                Ispisi(izlaz);
                break;
            default:
                izlaz.WriteLine("Nepoznata komanda: " + reci[0]);
                break;
        }
    }

    // Kao kucanje u UI polje ili u Inspector: javno polje ili svojstvo komponente objekta.
    private static void Postavi(string cilj, string tekst)
    {
        // The predicate accepts a public field or a public property with a setter; e.g. "set
        // Kamera.farClipPlane 500" passes over the Transform, lands on the Camera and stores float
        // 500.
        Component komponenta = Komponenta(cilj, (tip, ime) => tip.GetField(ime) != null || tip.GetProperty(ime)?.CanWrite == true, out string clan);
        FieldInfo polje = komponenta.GetType().GetField(clan);
        PropertyInfo svojstvo = komponenta.GetType().GetProperty(clan);
        Type tipVrednosti = polje?.FieldType ?? svojstvo.PropertyType;
        // Vector3 values are written "x,y,z"; other types go through Convert.ChangeType, which
        // handles string, bool and the numeric types, and a type outside those throws.
        object vrednost = tipVrednosti == typeof(Vector3) ? Vektor(tekst) : Convert.ChangeType(tekst, tipVrednosti, CultureInfo.InvariantCulture);
        if (polje != null)
        {
            polje.SetValue(komponenta, vrednost);
        }
        else
        {
            svojstvo.SetValue(komponenta, vrednost);
        }
    }

    private static Vector3 Vektor(string tekst)
    {
        float[] v = tekst.Split(',').Select(broj => float.Parse(broj, CultureInfo.InvariantCulture)).ToArray();
        return new Vector3(v[0], v[1], v[2]);
    }

    // Prva komponenta aktivnog objekta OBJEKAT koja ima clan iz "OBJEKAT.clan".
    private static Component Komponenta(string cilj, Func<Type, string, bool> imaClan, out string clan)
    {
        // The last dot splits object from member, so "A.b.c" means member c on object "A.b"; with
        // no dot the whole text is the member, and Math.Max keeps the object-name length from
        // going negative.
        int tacka = cilj.LastIndexOf('.');
        clan = cilj.Substring(tacka + 1);
        GameObject objekat = GameObject.Find(cilj.Substring(0, Math.Max(tacka, 0))) ?? throw new ArgumentException("Nema aktivnog objekta: " + cilj);
        // Components are checked in the order the object lists them, and the first whose type
        // passes the predicate is returned.
        foreach (Component komponenta in objekat.GetComponents<Component>())
        {
            if (imaClan(komponenta.GetType(), clan))
            {
                return komponenta;
            }
        }
        throw new ArgumentException("Nema clana: " + cilj);
    }

    // Red za svaki objekat aktivan u hijerarhiji: ime, tag, pozicija i ono sto ekran od njega pokazuje.
    private static void Ispisi(TextWriter izlaz)
    {
        foreach (GameObject objekat in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            StringBuilder red = new StringBuilder(objekat.name + " [" + objekat.tag + "] " + objekat.transform.position);
            MeshRenderer renderer = objekat.GetComponent<MeshRenderer>();
            if (renderer != null)
            {
                red.Append(renderer.enabled ? " color=" + renderer.material.color : " hidden");
            }
            Text tekst = objekat.GetComponent<Text>();
            if (tekst != null)
            {
                red.Append(" text=\"" + tekst.text + "\"");
            }
            InputField unos = objekat.GetComponent<InputField>();
            if (unos != null)
            {
                red.Append(" input=\"" + unos.text + "\"");
            }
            Slider slider = objekat.GetComponent<Slider>();
            if (slider != null)
            {
                red.Append(FormattableString.Invariant($" slider={slider.value}/{slider.maxValue}"));
            }
            Camera kamera = objekat.GetComponent<Camera>();
            if (kamera != null)
            {
                red.Append(FormattableString.Invariant($" far={kamera.farClipPlane} euler={kamera.transform.eulerAngles}"));
            }
            if (objekat.transform is RectTransform rect)
            {
                red.Append(" anchored=" + rect.anchoredPosition);
            }
            izlaz.WriteLine(red);

            // The null-conditional chain skips objects with no Image, no material or a main
            // texture that is not a Texture2D; the grid follows on indented lines, row y = 0
            // first.
            if (objekat.GetComponent<Image>()?.material?.mainTexture is Texture2D tekstura)
            {
                izlaz.WriteLine("  texture " + tekstura.width + "x" + tekstura.height);
                for (int y = 0; y < tekstura.height; y++)
                {
                    izlaz.WriteLine("  " + string.Join(" ", Enumerable.Range(0, tekstura.width).Select(x => Siva(tekstura.GetPixel(x, y)))));
                }
            }
        }
    }

    private static int Siva(Color boja)
    {
        // Averages red, green and blue, ignoring alpha, then scales to 0–255 and clamps values
        // that fall outside it; e.g. (1, 0.5, 0) averages 0.5, which scales to 127.5, and
        // Math.Round's round-to-even makes that 128.
        return Mathf.Clamp(Mathf.RoundToInt((boja.r + boja.g + boja.b) / 3f * 255f), 0, 255);
    }
}
