/*
 * Runs the AR reward-catching scene. Start reads the pending reward and character id and requests
 * the character asset once per booster, pack and resource entry. Each loaded prefab appears at a
 * random point on a ring around the AR camera. Start also initialises the gyro and video cameras,
 * and if either fails it goes straight to the reward window. Each frame a centre-screen raycast
 * drives the blur controller, and its change to focus makes the first creature run away. Catch
 * grades the shot by blur progress. Once every creature is caught, the reward window's Quit claims
 * the reward from the server and returns to the alley scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DG.Tweening;
using JaltaBex.Client;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Response;
using Ralnetia;
using static NetManager;
using UnityEngine;
using UnityEngine.UI;

public class AugmentedRealityMain : MonoBehaviour
{
    [SerializeField] private DepthOfFieldController _blurController;
    [SerializeField] private Camera _uiCamera;
    [SerializeField] private Image _photoRamka;
    [SerializeField] private Image _photoImage;
    [SerializeField] private AugmentedRealityCamera _arCamera;
    [SerializeField] private VideoCamera _videoCamera;
    /// <summary>
    /// This is the radius of the ring where creatures spawn and run to, limited to 3–15 in the
    /// inspector.
    /// </summary>
    [SerializeField] [Range(3, 15)] private float _distanceRadius;
    [SerializeField] private OffScreenIndicator _offScreenIndicator;
    public static AugmentedRealityCatchEvent OnCatch;
    public GameObject CatchParticlesPrefab;
    public GameObject LikeImg;
    public GameObject DislikeImg;
    public GameObject TargetImage;

    private LocalAssetBundleManager _bundleManager;
    /// <summary>
    /// Catch sets this flag and OnPostRender clears it after one capture, so only one frame is
    /// turned into the photo.
    /// </summary>
    private bool _isGrab;

    /// <summary>
    /// Each InstantiateReward call overwrites this, so the catch window receives the last entry
    /// processed in Start.
    /// </summary>
    private AmountObject _amountObject;
    private List<ArRewardController> _rewardObjects = new List<ArRewardController>();

    public void UpdateFocus()
    {
        Transform cameraTransform = Camera.main.transform;
        var ray = new Ray(cameraTransform.position, cameraTransform.forward);
        // Anything hit within 500 units straight ahead counts as in focus; otherwise the view
        // blurs.
        if (!Physics.Raycast(ray, out RaycastHit raycastHit, 500))
        {
            _blurController.GoToBlur();
            return;
        }
        _blurController.GoToFocus();
    }

    private void Update()
    {
        UpdateFocus();
    }

    public void Catch()
    {
        TargetImage.SetActive(false);
        _isGrab = true;
        _blurController.Stop();
        // Progress is 1 − length/0.125, so a blur length of 0.05 gives 0.6 and fails. A failed
        // shot shows dislike, pops the photo frame in and out, and leaves without claiming
        // anything.
        if (_blurController.Progress < 0.65f)
        {
            DislikeImg.SetActive(true);
            _photoRamka.gameObject.SetActive(true);
            _photoRamka.transform.DOScale(1, 0.5f).SetDelay(0.5f);
            _photoRamka.transform.DOScale(0, 0.5f).SetDelay(2.5f).OnComplete(ForceQuit);
            return;
        }
        LikeImg.SetActive(true);
        // Only the first remaining creature is caught per call.
        ArRewardController arRewardController = _rewardObjects.FirstOrDefault();
        if (arRewardController) arRewardController.Catch();
    }
    
    private void OnPostRender()
    {
        if (!_isGrab) return;
        // The photo is a square with a side equal to the screen width, taken from the vertical
        // middle. On a 1080×1920 screen, reading starts at row (1920 − 1080) / 2 = 420.
        var photoTexture = new Texture2D(Screen.width, Screen.width, TextureFormat.RGB24, false);
        photoTexture.ReadPixels(new Rect(0,(Screen.height - Screen.width) / 2f, Screen.width, Screen.width), 0, 0);
        photoTexture.Apply();
        _photoImage.sprite = Sprite.Create(photoTexture, new Rect(0, 0, Screen.width, Screen.width), new Vector2(0.5f, 0.5f));
        _isGrab = false;
    }

    /// <summary>
    /// Closes the preloader and changes scene without contacting the server; both claim callbacks
    /// end here.
    /// </summary>
    public void ForceQuit()
    {
        WindowsStorage.Close<WindowPreloaderController>();
        GlobalsController.Instance.sceneChangerController.AugmentToAlley();
    }
    
    [ContextMenu("Quit")]
    public void Quit()
    {
        // The preloader stays up while the claim request is in flight.
        WindowsStorage.ShowWindow<WindowPreloaderController>(false);
        GameManager.Instance.AugmentManager.ClaimAugmentReality(OnClaimSuccess, OnClaimError);
    }

    private void OnClaimSuccess(ClaimAugmentRealityNetResponse claimAugmentRealityNetResponse)
    {
        // The claim response is stored locally before its reward pack is handed to the player.
        SaveAugmentedReality(claimAugmentRealityNetResponse.ResponseData);
        GameManager.Instance.playerBl.Steward.TakeObjectPack(claimAugmentRealityNetResponse.ResponseData.Reward);
        ForceQuit();
    }

    private void SaveAugmentedReality(AgumentRealityClaimResponse response)
    {
        AgumentReality reality = GameManager.Instance.playerBl.AugmentedReality;
        reality.LastFreeTryTime = response.LastFreeTryTime;
        // Only the server's last free-try time is kept; the stored character and reward are
        // cleared.
        reality.Character = null;
        reality.Reward = null;
    }

    private void OnClaimError(ClaimAugmentRealityNetResponse response)
    {
        Debug.LogError($"ClaimAugmentReality error {response.StatusCode} {response.ResponseString}");
        ForceQuit();
    }

    private void Start()
    {
        _bundleManager = GameManager.Instance.localManager.localBundleManager;
        _blurController.OnChange += BlurControllerOnOnChange;

        var reward = GameManager.Instance.AugmentManager.Reward;
        string arId = GameManager.Instance.AugmentManager.ArCharacterId;
        
        GlobalsController.Instance.AnalyticService.SendEvent("AREnter", arId);
        SpriteLoader.SetSprite(arId, _photoRamka, "common/icons/arphotoicons");

        // Any of the three categories may be null. Every entry starts its own load of the same
        // character asset.
        if (reward.Boosters != null)
        {
            foreach (AmountObject objAmount in reward.Boosters)
            {
                InstantiateReward(objAmount, arId);
            }
        }
        
        if (reward.Packs != null)
        {
            foreach (AmountObject objAmount in reward.Packs)
            {
                InstantiateReward(objAmount, arId);
            }
        }
        
        if (reward.Resources != null)
        {
            foreach (AmountObject objAmount in reward.Resources)
            {
                InstantiateReward(objAmount, arId);
            }
        }

        // The && short-circuits, so the video camera is tried only after the gyro succeeds. Both
        // must succeed to play.
        bool initSuccess = _arCamera.Init() && _videoCamera.Init();
        if (!initSuccess)
        {
            Debug.LogWarning("AR Scene: Camera initialize error");
            _photoImage.gameObject.SetActive(false);
            ShowCatchWindow();
        }
        else
        {
            // AddIndicators waits one second and then walks the creature list, so only creatures
            // spawned by then get an indicator.
            StartCoroutine(AddIndicators());
        }
    }

    private void BlurControllerOnOnChange(bool inFocus)
    {
        Debug.Log($"{inFocus}-inFocus");
        if (!inFocus) return;
        var arRewardController = _rewardObjects.FirstOrDefault();
        if (arRewardController)
        {
            // Gaining focus sends the first creature to a fresh point on the same ring.
            Vector3 position = _arCamera == null ? Vector3.zero : _arCamera.transform.position;
            Vector3 randomPoint = GetRandomPointAround(position, _distanceRadius);
            arRewardController.RunAway(randomPoint);
        }
    }

    private void OnRewardCatchSuccess(ArRewardController arRewardController)
    {
        ArRewardController arReward = _rewardObjects.FirstOrDefault(r => r == arRewardController);
        if (arReward)
        {
            _offScreenIndicator.RemoveIndicator(arReward.transform);
            _rewardObjects.Remove(arReward);
            // Destruction is delayed one second; the creature's own shrink tween lasts half a
            // second.
            Destroy(arReward.gameObject, 1);
        }

        // The reward window opens only after the last creature is caught.
        if (_rewardObjects.Count > 0) return;
        ShowCatchWindow();
    }

    private void ShowCatchWindow()
    {
        // OnCatch is a static event, so it reaches listeners outside this scene object.
        if (OnCatch != null) OnCatch();
        foreach (ArRewardController obj in _rewardObjects)
        {
            obj.gameObject.SetActive(false);
        }

        RemoveIndicators();
        
        _photoRamka.gameObject.SetActive(true);
        // The frame scales in after 0.5 s and starts scaling out at 2.5 s. When that finishes,
        // about 3 s in, the catch window opens with Quit as its callback.
        _photoRamka.transform.DOScale(1, 0.5f).SetDelay(0.5f);
        _photoRamka.transform.DOScale(0, 0.5f)
            .SetDelay(2.5f)
            .OnComplete(() =>
            {
                _photoRamka.gameObject.SetActive(false);
                WindowCatchAllController catchWindow = WindowsStorage.ShowWindow<WindowCatchAllController>(false);
                catchWindow.Init(_amountObject, Quit, _uiCamera);
            });
        GlobalsController.Instance.AnalyticService.SendEvent("ARTakeReward");
    }

    private void InstantiateReward(AmountObject amountObject, string arCharacterId)
    {
        _amountObject = amountObject;
        // The bundle is named "ar/" plus the lower-cased id, and the asset inside it is named by
        // the id itself.
        var assetName = "ar/" + arCharacterId.ToLower();
        _bundleManager.LoadAssetToMemory<GameObject>(assetName, arCharacterId, OnLoadAssetSuccess, OnLoadAssetsError);
    }

    private void OnLoadAssetSuccess(GameObject prefab)
    {
        Vector3 position = _arCamera == null ? Vector3.zero : _arCamera.transform.position;
        Vector3 randomPoint = GetRandomPointAround(position, _distanceRadius);
        GameObject go = Instantiate(prefab, randomPoint, Quaternion.identity);
        ArRewardController rewardController = go.GetComponent<ArRewardController>();
        rewardController.Initialize(this, OnRewardCatchSuccess);
        _rewardObjects.Add(rewardController);
        // The bundle unloaded here is named from the prefab's Type rather than from the character
        // id.
        _bundleManager.UnloadAssetBundleFromMemory("ar/" + rewardController.Type.ToString().ToLower());
    }

    private void OnLoadAssetsError(GameObject prefab)
    {
        Debug.LogError("AR:OnLoadAssetsError");
    }

    private IEnumerator AddIndicators()
    {
        yield return new WaitForSeconds(1);
        foreach (ArRewardController rewardController in _rewardObjects)
        {
            _offScreenIndicator.AddIndicator(rewardController.transform, 0);
        }
    }

    private void RemoveIndicators()
    {
        foreach (ArRewardController rewardController in _rewardObjects)
        {
            _offScreenIndicator.RemoveIndicator(rewardController.transform);
        }
    }

    private Vector3 GetRandomPointAround(Vector3 position, float distanceRadius)
    {
        // The random direction is flattened to the xz plane and scaled to the radius, giving a
        // point on a circle around the world origin. The method recurses until that point is at
        // least the radius away from the given position. For example, with position (0, 1.5, 0)
        // and radius 5, the point (5, 0, 0) is about 5.22 away and is accepted. A purely vertical
        // sample normalises to zero and is retried.
        Vector3 randomPosition = UnityEngine.Random.insideUnitSphere;
        randomPosition.y = 0;
        randomPosition.Normalize();
        randomPosition *= distanceRadius;
        return Vector3.Distance(position, randomPosition) >= distanceRadius ? randomPosition : GetRandomPointAround(position, distanceRadius);
    }
    
    private void OnDestroy()
    {
        // Teardown unsubscribes from blur changes and stops the video feed and gyro following,
        // when those components still exist.
        _blurController.OnChange -= BlurControllerOnOnChange;
        if (_videoCamera != null) _videoCamera.StopCamera();
        if (_arCamera != null) _arCamera.DetachGyro();
    }
}
