/*
 * Loads scenes behind a full-screen mask. It fades the mask in, holds scene activation for half a
 * second, fades out, and raises OnLoadSceneEnd just before the new scene activates. Its canvas
 * camera is rebound to Camera.main after each load.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
public class ManagerScene : ManagerBase<ManagerScene>
{
    private Canvas canvas;
    internal Image loadingMask;
    internal SceneName sceneName;

    public Action OnLoadSceneEnd;
    protected override void OnInitialized()
    {
        // Registered first, so the canvas camera is rebound before other listeners, such as
        // ManagerPanel, run.
        OnLoadSceneEnd += () =>
        {
            canvas = GetComponent<Canvas>();
            canvas.worldCamera = Camera.main;
        };
        canvas = GetComponent<Canvas>();
        canvas.worldCamera = Camera.main;
        loadingMask = transform.Find("LoadingMask").GetComponent<Image>();
    }

    internal void LoadScene(SceneName sceneName, float time = 0)
    {
        StartCoroutine(LoadSceneAsync(sceneName, time));
    }
    private IEnumerator LoadSceneAsync(SceneName sceneName, float time)
    {
        yield return new WaitForSeconds(time);
        loadingMask.color = new Color(0, 0, 0, 0);
        loadingMask.gameObject.SetActive(true);
        loadingMask.DOFade(1, 0.5f).Play();
        // The enum value is used directly as the build index, so the enum order must match the
        // build settings.
        AsyncOperation async = SceneManager.LoadSceneAsync((int)sceneName);
        async.allowSceneActivation = false;
        yield return new WaitForSeconds(0.5f);  //等待 0.5 秒后，切换场景

        // The fade-out starts as the scene activates, so the mask clears over the first
        // half-second of the new scene.
        loadingMask.DOFade(0, 0.5f).Play();
        if (OnLoadSceneEnd != null)
        {
            // Listeners run while the old scene is still active.
            OnLoadSceneEnd();
        }
        async.allowSceneActivation = true;
        yield return async;
        loadingMask.gameObject.SetActive(false);
        // Rebinds the camera if the one before the load was destroyed with the old scene.
        if (GetComponent<Canvas>().worldCamera == null)
        {
            GetComponent<Canvas>().worldCamera = Camera.main;
        }
    }
}
