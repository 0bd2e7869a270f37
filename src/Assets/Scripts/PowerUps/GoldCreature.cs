/*
 * A power-up creature flies in from below the screen, perches on the active monster, grows with
 * clicks, and flies back up when the monster dies or is deactivated. Activate tweens it from local
 * y -2100 to its starting position, then attaches to a stationary, living monster and subscribes
 * to MonsterSystem events, which Deactivate removes. Attach and Detach each kill running tweens
 * first, then tween the scale and shadow and swap the stand and fly animations and the wing loop
 * sound. LateUpdate shares attachedTransform with them to carry the creature along with the
 * monster.
 */
using UnityEngine;
using DG.Tweening;

public class GoldCreature : MonoBehaviour
{
    private const string STAND_ANIMATION_NAME = "golden_leech_stand";
    private const string FLY_ANIMATION_NAME = "golden_leech_fly";

    public tk2dSpriteAnimator mainAnimator;
    public tk2dSpriteAnimator bodyAnimator;
    public string standAnimationName = STAND_ANIMATION_NAME;
    public string flyAnimationName = FLY_ANIMATION_NAME;
    public string standBodyAnimationName = string.Empty;
    public string flyBodyAnimationName = string.Empty;
    public Transform shadowTransform;
    public Transform bodyTransform;
    public tk2dBaseSprite bodySprite;
    public float initialSize = 0.2f;
    public float maxSize = 1f;
    public float sizeIncreasePerClick = 0.008f;
    public float shadowStandY = -150f;
    public float shadowFlyY = -300f;
    public Vector3 shadowStandScale = new Vector3(1f, 1f, 1f);
    public Vector3 shadowFlyScale = new Vector3(0.6f, 0.6f, 1f);
    public Area shootGoldArea;
    
    [HideInInspector] public Transform attachedTransform;
    /// <summary>
    /// Grows in step with bodyTransform.localScale through IncreaseSize, and ResetSize sets both
    /// back to initialSize.
    /// </summary>
    private float currentSize = 0.2f;
    private Transform thisTransform;
    private Vector3 previousAttachedTransformPosition;
    private Vector3 startingLocalPosition;

    /// <summary>
    /// The starting local position is the spot that Activate and Detach tween back to. The object
    /// stays hidden until Activate.
    /// </summary>
    private void Awake() {
        thisTransform = transform;
        startingLocalPosition = thisTransform.localPosition;
        if (attachedTransform != null) previousAttachedTransformPosition = attachedTransform.position;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Follows by the frame's movement rather than by parenting, so the creature keeps whatever
    /// offset it already had from the monster. Running in LateUpdate reads the target's position
    /// after that frame's updates.
    /// </summary>
    private void LateUpdate() {
        if (attachedTransform != null) {
            var posDifference = attachedTransform.position - previousAttachedTransformPosition;
            thisTransform.position += posDifference;
            previousAttachedTransformPosition = attachedTransform.position;
        }
    }

    public void Attach(Monster monster) {
        if (DOTween.IsTweening(thisTransform)) thisTransform.DOKill();
        if (DOTween.IsTweening(shadowTransform)) shadowTransform.DOKill();

        var scaleInDuration = 0.2f;
        var scaleMultiplier = 0.5f;
        // Example: currentSize 0.2 and localScale.x 1 give -0.8, and scaleTime = abs(-0.8 / 0.2) *
        // 0.5 = 2 seconds. When thisTransform is not the body, the target is 0.8 whatever
        // currentSize is.
        var scaleDifference = currentSize - thisTransform.localScale.x;
        if (thisTransform != bodyTransform) scaleDifference = 0.8f - thisTransform.localScale.x;
        var scaleTime = Mathf.Abs(scaleDifference / scaleInDuration) * scaleMultiplier;
        // With SetRelative, the float difference is added to all three axes of the current scale.
        thisTransform.DOScale(scaleDifference, scaleTime).SetRelative().SetEase(Ease.InOutSine).OnComplete(() => {
            // Set only when the scale tween completes, so LateUpdate does not follow during it. If
            // the monster has no center vertex controller, the creature stays unattached with its
            // current animation and sound.
            attachedTransform = monster.animationController.centerVertexController;
            if (attachedTransform != null) {
                previousAttachedTransformPosition = attachedTransform.position;
                mainAnimator.Play(standAnimationName);
                if (bodyAnimator != null)
                    bodyAnimator.Play(standBodyAnimationName);
                AudioManager.Instance.StopLoopSound(LoopAudio.GOLDEN_LEECH_WINGS_LOOP);
            }
        });
        shadowTransform.DOScale(shadowStandScale, scaleTime).SetEase(Ease.InOutSine);
        shadowTransform.DOLocalMoveY(shadowStandY, scaleTime).SetEase(Ease.InOutSine);
    }

    public void Detach() {
        if (DOTween.IsTweening(thisTransform)) thisTransform.DOKill();
        if (DOTween.IsTweening(shadowTransform)) shadowTransform.DOKill();

        // Cleared first so LateUpdate stops following while the creature moves back to its start.
        attachedTransform = null;
        var scaleInDuration = 0.2f;
        var scaleMultiplier = 0.5f;
        // The target is 0.2 above the perched size. Example: a non-body transform at 0.8 gives 0.8
        // + 0.2 - 0.8 = 0.2, and scaleTime = 0.2 / 0.2 * 0.5 = 0.5 seconds.
        var scaleDifference = currentSize + scaleInDuration - thisTransform.localScale.x;
        if (thisTransform != bodyTransform) scaleDifference = 0.8f + scaleInDuration - thisTransform.localScale.x;
        var scaleTime = scaleDifference / scaleInDuration * scaleMultiplier;
        mainAnimator.Play(flyAnimationName);
        if (bodyAnimator != null)
            bodyAnimator.Play(flyBodyAnimationName);
        thisTransform.DOScale(scaleDifference, scaleTime).SetRelative().SetEase(Ease.InOutSine);
        thisTransform.DOLocalMove(startingLocalPosition, scaleTime).SetEase(Ease.InOutSine);
        shadowTransform.DOScale(shadowFlyScale, scaleTime).SetEase(Ease.InOutSine);
        shadowTransform.DOLocalMoveY(shadowFlyY, scaleTime).SetEase(Ease.InOutSine);

        AudioManager.Instance.PlayLoopSound(LoopAudio.GOLDEN_LEECH_WINGS_LOOP);
    }

    /// <summary>
    /// Handles both the died and the deactivated events.
    /// </summary>
    private void MonsterDiedHandler(Monster monster) {
        Detach();
    }

    private void MonsterSettledHandler(Monster monster) {
        Attach(monster);
    }

    public void IncreaseSize() {
        // A click that would carry the size past maxSize is ignored. Only x and y grow, and z is
        // left as it is.
        if (currentSize + sizeIncreasePerClick > maxSize) return;

        Vector3 scaleChange = new Vector3(sizeIncreasePerClick, sizeIncreasePerClick, 0f);
        bodyTransform.localScale += scaleChange;
        currentSize += sizeIncreasePerClick;
    }

    public void ResetSize() {
        var scale = new Vector3(1 * initialSize, 1 * initialSize, 1f);
        bodyTransform.localScale = scale;
        currentSize = initialSize;
    }

    public void Activate() {
        if (DOTween.IsTweening(thisTransform)) thisTransform.DOKill();

        // The body sprite is picked by whether the gold-enhance skill is above zero.
        if (GlobalStatSystem.Instance.SkillGoldEnhance > 0)
            bodySprite.SetSprite(SpriteSettingManager.Instance.powerupGoldCreatureBodyEnhanced);
        else
            bodySprite.SetSprite(SpriteSettingManager.Instance.powerupGoldCreatureBodyNormal);
        gameObject.SetActive(true);
        ResetSize();

        // Puts the creature at full scale far below its start, with the shadow in its fly pose,
        // ready for the fly-in.
        thisTransform.localScale = Vector3.one;
        thisTransform.localPosition = new Vector3(0f, -2100f, 0f);
        shadowTransform.localScale = shadowFlyScale;
        shadowTransform.SetLocalPositionY(shadowFlyY);

        mainAnimator.Play(flyAnimationName);
        if (bodyAnimator != null)
            bodyAnimator.Play(flyBodyAnimationName);
        // The handlers are subscribed only when this 3-second flight completes. A Deactivate
        // before then kills the tween, so they are never added.
        thisTransform.DOLocalMove(startingLocalPosition, 3f).SetEase(Ease.OutSine).OnComplete(() => {
            if (MonsterSystem.Instance.ActiveMonster.CurrentMovementState == Monster.MovementState.Stationary && MonsterSystem.Instance.ActiveMonster.CurrentState == Monster.State.Alive) Attach(MonsterSystem.Instance.ActiveMonster);
            MonsterSystem.Instance.OnMonsterDied += MonsterDiedHandler;
            MonsterSystem.Instance.OnMonsterSettled += MonsterSettledHandler;
            MonsterSystem.Instance.OnMonsterDeactivated += MonsterDiedHandler;
        });

        AudioManager.Instance.PlayLoopSound(LoopAudio.GOLDEN_LEECH_WINGS_LOOP);
    }

    public void Deactivate() {
        if (DOTween.IsTweening(thisTransform)) thisTransform.DOKill();
        // These removals match the three subscriptions made after Activate's fly-in.
        MonsterSystem.Instance.OnMonsterDied -= MonsterDiedHandler;
        MonsterSystem.Instance.OnMonsterSettled -= MonsterSettledHandler;
        MonsterSystem.Instance.OnMonsterDeactivated -= MonsterDiedHandler;
        gameObject.SetActive(false);

        AudioManager.Instance.StopLoopSound(LoopAudio.GOLDEN_LEECH_WINGS_LOOP);
    }

    public Vector3 GetShootGoldPosition() {
        return shootGoldArea.GetRandomPosition();
    }
}
