/*
 * A reward creature in the AR scene that keeps facing the main camera. Initialize stores the scene
 * controller and the catch callback and must run before Catch. RunAway glides the creature to a
 * given point, and Catch plays the hit, reports the creature, spawns the controller's particles
 * and shrinks it away.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class ArRewardController : MonoBehaviour
{
    public ArRewardType Type;

    [SerializeField]
    private Animator _animator;
    [SerializeField] 
    private AudioSource _sound;

    private AugmentedRealityMain _arMain;
    private float _rateCatch;
    public float Duration = 5f;
    private Action<ArRewardController> _onCatchSuccess;
    private bool _inMove;
    private Camera _camera;

    public void Initialize(AugmentedRealityMain arMain, Action<ArRewardController> onCatchSuccess)
    {
        _arMain = arMain;
        _onCatchSuccess = onCatchSuccess;
        if (_sound == null) return;
        bool mute = SoundManager.GetSoundMuted();
        _sound.enabled = !mute;
    }

    public void RunAway(Vector3 randomPosition)
    {
        // New targets are ignored while a move is running; the flag clears only when the tween
        // completes.
        if (_inMove)
        {
            return;
        }
        _inMove = true;
        
        // The half-second delay comes before the move starts. The per-frame look-at uses the
        // camera cached in Start.
        transform.DOMove(randomPosition, Duration)
            .SetDelay(0.5f)
            .OnComplete(() => {_inMove = false;})
            .OnUpdate(() => transform.LookAt(_camera.transform.position));
    }

    public void Catch()
    {
        // After the hit trigger, the callback runs before the particles spawn and the half-second
        // shrink to zero begins.
        _animator.SetTrigger("hit");
        _rateCatch = 1f;
        if (_rateCatch < 0.99f) return;
        if (_onCatchSuccess != null) _onCatchSuccess(this);
        Instantiate(_arMain.CatchParticlesPrefab, transform.position, Quaternion.identity);
        transform.DOScale(0, 0.5f);
    }

    private void Start()
    {
        _camera = Camera.main;
        transform.LookAt(_camera.transform.position);
    }
}
