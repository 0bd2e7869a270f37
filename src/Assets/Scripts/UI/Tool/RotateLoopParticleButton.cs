/*
 * Spins the particle container without end around Z at a steady -270 degrees per second, each loop
 * adding onto the current angle; destroying the button kills the tween.
 */
using DG.Tweening;
using UnityEngine;

public class RotateLoopParticleButton : SpriteButton {
    public Transform particleSystemContainer;

    protected override void Start() {
        base.Start();

        particleSystemContainer.DOLocalRotate(new Vector3(0, 0, -270), 1f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetRelative().SetRecyclable(true);
    }

    private void OnDestroy() {
        particleSystemContainer.DOKill();
    }
}
