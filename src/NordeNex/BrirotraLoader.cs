using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace NordeNex
{
    /// <summary>
    /// Loading screen: fades in over the current scene, loops logo sprites, loads the next scene
    /// asynchronously, then destroys itself.
    /// </summary>
    public class BrirotraLoader : MonoBehaviour
    {
        #region Parameters

        [Header("Setup"), Tooltip("The time it takes to fade in the loading screen on top of the current scene.")]
        public float fadeInDuration = 1f;

        [Tooltip("The time it takes to fade out the loading screen once the next scene is loaded.")]
        public float fadeOutDuration = 0.5f;  

        [Tooltip("If enabled, the Audio will be faded out to 0, and then back in to its previous value once the next scene is loaded.")]
        public bool fadeAudio = false;

        /// <summary>
        /// The target Frames Per Second when fading.
        /// </summary>
        private static float steps = 60f;

        /// <summary>
        /// Master timer used in fade loops.
        /// </summary>
        private static float deltaTime = 1 / steps;

        /// <summary>
        /// Max time to top off the loadingScreenFillImage.fillAmount if the progress bar appears incomplete.
        /// </summary>
        private static float topOffFillImageDuration = 2f;

        [Header("Internal")]

        /// <summary>
        /// The LoadingScreenCanvasGroup is used to fade the alpha of the Loading Screen in using the fadeInDuration.
        /// </summary>
        public CanvasGroup loadingScreenCanvasGroup;

        /// <summary>
        /// This Image drives the Progress Bar, represented by its FillAmount.
        /// </summary>
        public Image fillImage;

        /// <summary>
        /// Used internally to prevent multiple scene loading attempts.
        /// </summary>
        bool inUse = false;

        Image myImage;
        public Sprite[] logoSprites;

        float spriteCounterFloat;
        int spriteCounter;
        int spriteCycles;
        /// <summary>
        /// The frame index runs from 0 up to 10, then wraps; logo sprites beyond 11 entries are
        /// never shown.
        /// </summary>
        int spriteCounterLimit = 11;

        #endregion

        void Awake()
        {
            // Fixed name so the object can be found by name across scenes.
            this.name = "BrirotraLoader";

            myImage = this.transform.Find("LoadingScreenLogo").GetComponent<Image>();

            // Starts hidden and non-blocking so it does not cover or catch input before a load.
            HideLoadingScreen();
        }

        #region API

        public void LoadSceneByName(string sceneName)
        {
            LoadSceneInternal(sceneName, null);
        }

        public void LoadSceneByBuildIndex(int sceneBuildIndex)
        {
            LoadSceneInternal(null, sceneBuildIndex);
        }

        #endregion

        void LoadSceneInternal(string sceneName, int? sceneBuildIndex)
        {
            // One load per instance; inUse is never cleared because the object destroys itself
            // after loading.
            if (!inUse)
            {
                inUse = true;
                this.gameObject.SetActive(true);

                HideLoadingScreen();

                StartCoroutine(LoadSceneCoroutine(sceneName, sceneBuildIndex));
            }
            else
            {
                Debug.LogWarning("BrirotraLoader is already in use. Preventing second LoadScene attempt.");
            }
        }

        void HideLoadingScreen()
        {
            if (loadingScreenCanvasGroup != null)
            {
                loadingScreenCanvasGroup.alpha = 0f;
                loadingScreenCanvasGroup.interactable = false;
                loadingScreenCanvasGroup.blocksRaycasts = false;
            }
            if (fillImage != null)
            {
                fillImage.fillAmount = 0f;
            }
        }

        IEnumerator SpriteAnimatorRoutine()
        {
            // The loop ends after 100 cycles or when the object is destroyed. At 0.4 per tick, one
            // cycle takes about 26 ticks.
            while (spriteCycles < 100)
            {
                if (spriteCounter < logoSprites.Length)
                {
                    myImage.sprite = logoSprites[spriteCounter];
                }

                // Rounding gives the frame order 0, 1, 1, 2, 2, 2, 3 and so on, so frames hold for
                // two to three ticks.
                spriteCounterFloat += 0.4f;
                spriteCounter = Mathf.RoundToInt(spriteCounterFloat);

                if (spriteCounter >= spriteCounterLimit)
                {
                    spriteCycles++;
                    spriteCounter = 0;
                    spriteCounterFloat = 0f;
                }

                yield return new WaitForSeconds(deltaTime);
            }

            yield return null;
        }

        IEnumerator LoadSceneCoroutine(string sceneName, int? sceneBuildIndex)
        {
            // Draws the loading sprite on top of the screen
            StartCoroutine(SpriteAnimatorRoutine());

            // – Fade in the loading screen using the Canvas Group's alpha & fadeInDuration
            yield return StartCoroutine(CanvasGroupFadeCoroutine(loadingScreenCanvasGroup, fadeInDuration, true));

            // This GameObject needs to persist past the loading of the next Scene
            DontDestroyOnLoad(gameObject);

            AsyncOperation loadSceneOperation = null;
            string sceneLoadMessage = string.Empty;

            // Load the scene asynchronously
            if (sceneBuildIndex != null)
            {
                sceneLoadMessage = "Scene build index \"" + sceneBuildIndex + "\"";

                loadSceneOperation = SceneManager.LoadSceneAsync((int)sceneBuildIndex);
            }
            else
            {
                sceneLoadMessage = "Scene name \"" + sceneName + "\"";

                loadSceneOperation = SceneManager.LoadSceneAsync(sceneName);
            }

            // The build index takes priority when both are given. A null operation is only logged;
            // the object then stays and is never destroyed.
            if (loadSceneOperation == null)
            {
                Debug.LogError("BrirotraLoader: " + sceneLoadMessage + " does not exist in the build. Please verify it has been added in the File->BuildSettings menu.");
            }

            else
            {
                // Wait until the scene is fully loaded
                while (!loadSceneOperation.isDone)
                {
                    yield return new WaitForSeconds(deltaTime);
                }

                // Disable and Destroy the Loading Screen components and the Loading Screen GameObject itself
                Destroy(gameObject);
            }
        }

        static IEnumerator CanvasGroupFadeCoroutine(CanvasGroup canvasGroup, float duration, bool fadeIn)
        {
            if (canvasGroup != null)
            {
                float targetAlpha = fadeIn ? 1f : 0f;

                // Immediately return without yielding if desination matches current alpha
                if (canvasGroup == null || Mathf.Approximately(canvasGroup.alpha, targetAlpha))
                {
                    yield return new WaitForSeconds(0f);
                }

                else
                {
                    canvasGroup.interactable = fadeIn;
                    canvasGroup.blocksRaycasts = fadeIn;

                    float totalSteps = duration * steps;
                    float alphaDistance = Mathf.Abs(targetAlpha - canvasGroup.alpha);
                    float deltaAlpha = alphaDistance / totalSteps;

                    while (!Mathf.Approximately(canvasGroup.alpha, targetAlpha))
                    {
                        if (fadeIn)
                        {
                            canvasGroup.alpha = Mathf.Min(targetAlpha, canvasGroup.alpha + deltaAlpha);
                        }
                        else
                        {
                            canvasGroup.alpha = Mathf.Max(targetAlpha, canvasGroup.alpha - deltaAlpha);
                        }

                        // Requests a higher precision step if current isn't equal to the desired alpha
                        if (!Mathf.Approximately(canvasGroup.alpha, targetAlpha))
                        {
                            // The last step yields nothing, so the caller continues in the same
                            // frame the target alpha is reached.
                            yield return new WaitForSeconds(deltaTime);
                        }
                    }
                }
            }
        }
    }
}
