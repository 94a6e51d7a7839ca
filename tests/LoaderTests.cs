/*
 * Checks BrirotraLoader through LoadWrapper and its own load calls. A load fades the loader's
 * CanvasGroup in while the logo sprite cycles, then loads the scene and destroys the loader. A
 * second request during a load only logs a warning, and an unknown name logs an error while the
 * loader stays.
 */
using System.IO;
using NordeNex;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LoaderTests
{
    static BrirotraLoader Loader() { return GameObject.Find("BrirotraLoader").GetComponent<BrirotraLoader>(); }

    [Fact]
    public void LoadFadesInOverTheFullDurationCyclesTheLogoThenLoadsAndLeaves()
    {
        StringWriter trace = Play.Scene("loader");
        CanvasGroup group = GameObject.Find("BrirotraLoader").GetComponent<CanvasGroup>();
        Image logo = GameObject.Find("LoadingScreenLogo").GetComponent<Image>();
        Assert.Equal(0, group.alpha);

        LoadWrapper.LoadScene("chibi", LoadSceneMode.Single);
        Engine.Step(10);
        // Ten steps of sixty give about 0.17, inside this range.
        Assert.InRange(group.alpha, 0.1f, 0.2f);
        Assert.Equal("logo4", logo.sprite.name);
        Engine.Step(30);
        // Sixty steps of a sixtieth each: at forty frames the fade is not yet done.
        Assert.InRange(group.alpha, 0.6f, 0.7f);

        // After 62 steps the fade has run its sixty, the scene is loaded and the loader is
        // destroyed.
        Engine.Step(22);
        Assert.Contains("scene chibi loaded", trace.ToString());
        Assert.Contains("destroy BrirotraLoader", trace.ToString());
        Assert.Null(GameObject.Find("BrirotraLoader"));
    }

    [Fact]
    public void LoadByIndexRefusesASecondLoadWhileRunning()
    {
        StringWriter trace = Play.Scene("loader");

        // Build index 2 is the sidescroller scene, as the trace shows.
        Loader().LoadSceneByBuildIndex(2);
        Engine.Step(5);
        Loader().LoadSceneByName("concert");
        Assert.Contains("warning BrirotraLoader is already in use", trace.ToString());
        Engine.Step(70);

        Assert.Contains("scene sidescroller loaded", trace.ToString());
        Assert.DoesNotContain("scene concert", trace.ToString());
    }

    [Fact]
    public void AnUnknownSceneIsReportedAndTheLoaderStays()
    {
        StringWriter trace = Play.Scene("loader");

        LoadWrapper.LoadScene("nowhere", LoadSceneMode.Single);
        // Eighty steps outlast the 62 that a successful load needed above.
        Engine.Step(80);

        Assert.Contains("error BrirotraLoader: Scene name \"nowhere\" does not exist in the build.", trace.ToString());
        Assert.NotNull(GameObject.Find("BrirotraLoader"));
    }
}
