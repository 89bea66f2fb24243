/*
 * Drives the GenerisiTeren scene through command strings and checks the blocks it builds against
 * heights, water rules and colours recomputed by Pomocnici. Each test steps a newly loaded scene
 * with set, call, keys, mouse and frames commands. It then reads blocks by tag and groups them
 * into columns by their x and z. Terrain checks compare each column's highest block with Visina
 * plus the level, and timing checks count frames at 0.02 s each.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Pomocnici;

public class GenerisiTerenTestovi
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts from a freshly loaded scene.
    /// </summary>
    public GenerisiTerenTestovi()
    {
        Scena.Ucitaj("GenerisiTeren");
    }

    private static string Unos(string ime)
    {
        return GameObject.Find(ime).GetComponent<InputField>().text;
    }

    /// <summary>
    /// Requires a full 50 by 50 grid (2500 columns), each topped at its Visina plus the level nivo.
    /// The defaults, one octave and a factor of 2, match those of Visina.
    /// </summary>
    private static void TerenJe(int seed, float skala, int nivo, int oktave = 1, float oktPomeraj = 2f)
    {
        var vrhovi = Vrhovi(Blokovi("Teren"));
        Assert.Equal(2500, vrhovi.Count);
        Assert.All(vrhovi, v => Assert.Equal(Visina(v.Key.Item1, v.Key.Item2, seed, skala, oktave, oktPomeraj) + nivo, v.Value));
    }

    [Fact]
    public void BrzTerenIzPoljaSaNovimSeedomNaTasterP()
    {
        // The loaded scene uses a random seed at scale 150 and level 0, so the seed is read back
        // from the field instead of being set.
        TerenJe(int.Parse(Unos("SeedUnos")), 150f, 0);
        string prviSeed = Unos("SeedUnos");

        // Scale 40 and level 10 are read in before p is held, so the terrain that p makes must use
        // them along with a fresh seed.
        Izvrsi("set SkalaUnos.text 40", "call GenerisiTeren.UzmiSkaluIzUI", "set NivoUnos.text 10", "call GenerisiTeren.UzmiNivoIzUI",
            "keys p", "frames 1");
        string drugiSeed = Unos("SeedUnos");
        Izvrsi("frames 1", "keys");   // drzan taster generise samo jednom

        Assert.NotEqual(prviSeed, drugiSeed);
        Assert.Equal(drugiSeed, Unos("SeedUnos"));
        TerenJe(int.Parse(Unos("SeedUnos")), 40f, 10);
    }

    [Fact]
    public void SporTerenPuniTrakuIPosle5SekundiJeSkriva()
    {
        // ToggleSlucajanTeren turns random seeds off; the last test shows they start on.
        // ToggleBrzoIscrtavanje switches to the slow drawing that fills the Traka slider.
        Izvrsi("call GenerisiTeren.ToggleSlucajanTeren", "set SeedUnos.text 1", "call GenerisiTeren.UzmiSeedIzUI",
            "set SkalaUnos.text 60", "call GenerisiTeren.UzmiSkaluIzUI", "set DimenzijaUnos.text 10", "call GenerisiTeren.UzmiDimenzijaIzUI", "call GenerisiTeren.ToggleBrzoIscrtavanje",
            "set VremenskiPomeraj.value 0.04", "call GenerisiTeren.UzmiVremenskiPomerajIzUI", "call GenerisiTeren.Generisi", "frames 1");
        Slider traka = GameObject.Find("Traka").GetComponent<Slider>();
        float prvo = traka.value;
        int blokova = Blokovi("Teren").Length;

        Izvrsi("frames 20");   // kolona na svake 0.04 s, to jest na dva frejma
        // Twenty frames add about ten columns, so both the slider and the block count must grow.
        // The label must show the slider's own value and maximum.
        Assert.True(traka.value > prvo && Blokovi("Teren").Length > blokova);
        Assert.Equal("Broj Ucitanih Blokova: " + traka.value + "/" + traka.maxValue, GameObject.Find("BrojUcitanihBlokova").GetComponent<Text>().text);

        // 1 + 20 + 379 frames make 400 frames, or 8 s, which is the time 200 columns take at 0.04
        // s each. The run already under way still ends with 100 columns, 10 by 10.
        Izvrsi("set DimenzijaUnos.text 20", "call GenerisiTeren.UzmiDimenzijaIzUI", "frames 379");   // 200 kolona u dva prolaza
        Assert.Equal(traka.maxValue, traka.value);
        Assert.Equal(100, Vrhovi(Blokovi("Teren")).Count);
        // 250 frames are 5 s: the bar must still exist at that point and be gone one frame later.
        Izvrsi("frames 250");
        Assert.NotNull(GameObject.Find("TrakaZaUcitavanje"));
        Izvrsi("frames 1");
        Assert.Null(GameObject.Find("TrakaZaUcitavanje"));
    }

    // Voda na unutrasnjim kolonama ispod nivoa 50, bocna voda od nivoa do terena na ivici.
    private static void VodaJeNaMokrimKolonama()
    {
        var vrhovi = Vrhovi(Blokovi("Teren"));
        var mokre = vrhovi.Where(v => v.Value < 50).Select(v => v.Key).ToList();
        // Interior means neither coordinate is 0 or 49, the edges of the 50-wide grid. Wet edge
        // columns get side water instead of water on top.
        bool unutra((int, int) k) => k.Item1 > 0 && k.Item2 > 0 && k.Item1 < 49 && k.Item2 < 49;
        GameObject[] voda = Blokovi("Voda");

        Assert.NotEmpty(voda);
        Assert.Equal(mokre.Where(unutra).OrderBy(k => k), voda.Select(Kolona).OrderBy(k => k));
        Assert.All(voda, b => Assert.InRange(b.transform.position.y, 49f, 50f));
        // Each wet edge column with top y needs 50 − y side blocks; for example, a column topped
        // at 46 adds four.
        Assert.Equal(mokre.Where(k => !unutra(k)).Sum(k => 50 - (int)vrhovi[k]), Blokovi("BocnaVoda").Length);
    }

    [Fact]
    public void VodaSvakiFrejmNaUnutrasnjimKolonamaIspodNivoa()
    {
        Izvrsi("set SkalaUnos.text 60", "call GenerisiTeren.UzmiSkaluIzUI", "call GenerisiTeren.Generisi", "frames 2");
        VodaJeNaMokrimKolonama();
        var voda = Blokovi("Voda").ToDictionary(Kolona, b => b.transform.position.y);
        Izvrsi("frames 1");
        // One frame later at least one water block has a different height, so the water moves each
        // frame.
        Assert.Contains(Blokovi("Voda"), b => b.transform.position.y != voda[Kolona(b)]);

        // Holding v for two frames must turn water off for the next generation, and
        // ToggleCrtajVodu must turn it back on.
        Izvrsi("keys v", "frames 2", "keys", "call GenerisiTeren.Generisi", "frames 1");
        Assert.Empty(Blokovi("Voda"));
        Assert.Empty(Blokovi("BocnaVoda"));
        Izvrsi("call GenerisiTeren.ToggleCrtajVodu", "call GenerisiTeren.Generisi", "frames 2");
        VodaJeNaMokrimKolonama();

        Izvrsi("set DimenzijaUnos.text 60", "call GenerisiTeren.UzmiDimenzijaIzUI", "frames 1");   // vazi do sledeceg generisanja
        VodaJeNaMokrimKolonama();
    }

    [Fact]
    public void TeksturaSumaPokazujeVisineTerena()
    {
        // If the "texture 50x50" line is missing, FindIndex gives −1, pocetak becomes 0 and the
        // assert below fails. Otherwise the 50 rows after that line are grey values.
        string[] redovi = Izvrsi("call GenerisiTeren.Generisi", "frames 1", "dump").Split('\n');
        int pocetak = System.Array.FindIndex(redovi, red => red.Trim() == "texture 50x50") + 1;
        var vrhovi = Vrhovi(Blokovi("Teren"));

        Assert.True(pocetak > 0);
        for (int j = 0; j < 50; j++)
        {
            int[] sive = redovi[pocetak + j].Split(' ', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
            for (int i = 0; i < 50; i++)
            {
                // A grey value g stands for height g × 150 / 255; for example, 85 stands for 50.
                // It must lie within half a block of the column's top.
                Assert.InRange(vrhovi[(i, j)] - sive[i] * 150f / 255f, -.5f, .5f);
            }
        }
    }

    [Fact]
    public void NovaVelicinaBazenaIzPolja()
    {
        Izvrsi("set SkalaUnos.text 60", "call GenerisiTeren.UzmiSkaluIzUI", "call GenerisiTeren.Generisi", "frames 1",
            "set BVodaUnos.text 3000", "call BazenZaBlokoveVode.PromeniVelicinu", "frames 2");
        // The pool's children are its blocks, and after resizing to 3000 every water block must be
        // one of them.
        Transform[] bazen = GameObject.Find("BazenZaBlokoveVode").transform.Cast<Transform>().ToArray();

        Assert.Equal(3000, bazen.Length);
        Assert.NotEmpty(Blokovi("Voda"));
        Assert.All(Blokovi("Voda"), b => Assert.Contains(b.transform, bazen));
    }

    [Fact]
    public void KameraLetiGledaIMenjaDaljinu()
    {
        Transform kamera = GameObject.Find("Kamera").transform;
        Izvrsi("frames 1", "mouse 360 0", "frames 1");
        Assert.Equal(new Vector3(0f, 90f, 0f), kamera.eulerAngles);

        Vector3 pocetak = kamera.position;
        Izvrsi("keys w", "frames 2", "keys escape", "frames 1", "keys w", "mouse 0 0", "frames 2", "keys return", "frames 1", "keys d", "frames 1");
        Assert.Equal(new Vector3(0f, 90f, 0f), kamera.eulerAngles);
        // At yaw 90 the d key moves toward −z. x must rise by exactly 1 over the w frames and z
        // must fall by 0.5 over the single d frame, and the mouse move to 0 0 must not turn the
        // camera.
        Assert.Equal(pocetak.x + 1f, kamera.position.x, 3);
        Assert.Equal(pocetak.z - .5f, kamera.position.z, 3);

        Izvrsi("keys 3", "frames 1");
        Assert.Equal(new Vector3(50f, 200f, 50f), kamera.position);
        Izvrsi("set DimenzijaUnos.text 20", "call GenerisiTeren.UzmiDimenzijaIzUI", "call Kamera.OsveziParametre", "keys 5", "frames 1");
        Assert.Equal(new Vector3(10f, 200f, 10f), kamera.position);

        Izvrsi("keys + =", "frames 1", "keys -", "frames 1", "keys");
        Assert.Equal(1050f, GameObject.Find("Kamera").GetComponent<Camera>().farClipPlane);
    }

    [Fact]
    public void PanelIzlaziIVracaSe()
    {
        RectTransform panel = (RectTransform)GameObject.Find("Panel").transform;
        // The panel must be at x 110 after 10 frames and at 250 after 24, and a second PomeriUI
        // must bring it back to 0 within 24 frames.
        Izvrsi("call Panel.PomeriUI", "frames 10");
        Assert.Equal(110f, panel.anchoredPosition.x);
        Izvrsi("frames 14");
        Assert.Equal(250f, panel.anchoredPosition.x);
        Izvrsi("call Panel.PomeriUI", "frames 24");
        Assert.Equal(0f, panel.anchoredPosition.x);
    }

    [Fact]
    public void BojePoPojasevimaVisine()
    {
        Izvrsi("call GenerisiTeren.ToggleSlucajanTeren", "set SeedUnos.text 11", "call GenerisiTeren.UzmiSeedIzUI",
            "set SkalaUnos.text 300", "call GenerisiTeren.UzmiSkaluIzUI", "call GenerisiTeren.Generisi", "frames 1");
        // Seed 11 at scale 300 must give wall blocks in the bands (0, 25], (50, 75], (75, 100] and
        // (100, 125], which between them reach every branch of Boja.
        GameObject[] zidovi = Blokovi("Teren").Where(b => b.name.StartsWith("Bocni Teren")).ToArray();

        foreach (float granica in new[] { 0f, 50f, 75f, 100f })
        {
            Assert.Contains(zidovi, b => b.transform.position.y > granica && b.transform.position.y <= granica + 25f);
        }
        Assert.All(zidovi, b => IstaBoja(Boja(b.transform.position.y, 300f), b.GetComponent<MeshRenderer>().material.color));
    }

    [Fact]
    public void ViseOktavaSaPomerajemISkalomIzPolja()
    {
        Izvrsi("call GenerisiTeren.ToggleSlucajanTeren", "set SeedUnos.text 7", "call GenerisiTeren.UzmiSeedIzUI",
            "set OktaveUnos.text 3", "call GenerisiTeren.UzmiOktaveIzUI", "set OktPomerajUnos.text 3", "call GenerisiTeren.UzmiOktPomerajIzUI",
            "call GenerisiTeren.Generisi", "frames 1");
        // With three octaves and a factor of 3, the noise steps are 0.02, 0.06 and 0.18, and the
        // scales are 150, 75 and 37.5.
        TerenJe(7, 150f, 0, 3, 3f);
    }

    [Fact]
    public void IskljucenSlucajanTerenCuvaUpisanSeed()
    {
        Izvrsi("call GenerisiTeren.ToggleSlucajanTeren", "set SeedUnos.text 123", "call GenerisiTeren.UzmiSeedIzUI",
            "call GenerisiTeren.Generisi", "frames 1", "call GenerisiTeren.Generisi", "frames 1");
        // With random seeds off, two generations keep the typed seed 123 and build the same
        // terrain.
        Assert.Equal("123", Unos("SeedUnos"));
        TerenJe(123, 150f, 0);

        // Toggling again turns random seeds back on, so the next generation writes a new seed into
        // the field.
        Izvrsi("call GenerisiTeren.ToggleSlucajanTeren", "call GenerisiTeren.Generisi", "frames 1");
        Assert.NotEqual("123", Unos("SeedUnos"));
        TerenJe(int.Parse(Unos("SeedUnos")), 150f, 0);
    }
}
