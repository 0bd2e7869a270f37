/*
 * Draws a vertical ruler of pooled distance labels, with the newest on top at full size and older
 * ones shrunk and faded. SetProgress rebuilds the labels at once for a given progress.
 * MoveRulerForward animates the ruler down, adds labels for the new steps and, when its sequence
 * ends, returns the surplus labels to the pool. Both share rulerTextList, kept oldest first, and
 * currentProgress, which MoveRulerForward advances straight away rather than when the animation
 * ends.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class ProgressRuler : MonoBehaviour {
    public tk2dTextMesh textPrefab;
    public int numberOfMetrics;
    public Color normalColor;
    public Color miniBossColor;
    public Color bossColor;
    private Transform thisTransform;
    private tk2dTextMesh[] metricsText;
    private float distancePerMetric;
    const string METRIC_UNIT = "M";
    private Sequence sequence;
    private int currentProgress = 1;
    List<tk2dTextMesh> rulerTextList = new List<tk2dTextMesh>();
    private static Vector3 CURRENT_PROGRESS_SCALE = new Vector3(1f, 1f, 1f);
    private static Vector3 PAST_PROGRESS_SCALE = new Vector3(0.6f, 0.6f, 0.6f);
    private ObjectPool _rulerTextPool;
    #region Private Variables

    private ObjectPool RulerTextPool {
        get {
            if(_rulerTextPool == null) {
                _rulerTextPool = MonoSingleton<ObjectPoolManager>.Instance.GetPool("ProgressRulerText");
            }

            return _rulerTextPool;
        }
    }
    #endregion

    #region Unity Lifecycle
    private void Awake() {
        thisTransform = transform;
        distancePerMetric = MonoSingleton<GameManager>.Instance.distancePerProgress;
        // Removes children left in the scene so that only pooled labels placed by this component
        // sit under it.
        thisTransform.ClearChildren();
    }
    #endregion

    public void SetProgress(int progress) {
        currentProgress = progress;

        float startPosY;
        // New labels are anchored on the current top label if there is one, so a rebuild keeps the
        // top label where it was.
        if(rulerTextList.Count == 0) {
            startPosY = thisTransform.position.y;
        }
        else {
            startPosY = rulerTextList[rulerTextList.Count - 1].transform.position.y;
        }

        foreach(tk2dTextMesh t in rulerTextList) {
            t.gameObject.SetActive(false);
            RulerTextPool.ReturnObject(t.gameObject);
        }
        rulerTextList.Clear();

        // Builds up to numberOfMetrics labels ending at progress, each one step lower and fainter;
        // for 5 metrics and progress 2, steps -2 and -1 are skipped and labels 0, 1 and 2 sit at
        // start-2d, start-d and start with alpha 0.6, 0.8 and 1.
        for(int i = 0; i < numberOfMetrics; i++) {
            int progressCount = currentProgress + i - numberOfMetrics + 1;
            if(progressCount < 0) continue;

            tk2dTextMesh text = CreateRulerText(progressCount, (i - numberOfMetrics + 1) * distancePerMetric + startPosY, (i + 1f) / numberOfMetrics, PAST_PROGRESS_SCALE);
            rulerTextList.Add(text);
        }

        tk2dTextMesh lastRuler = rulerTextList[rulerTextList.Count - 1];
        lastRuler.scale = CURRENT_PROGRESS_SCALE;
    }

    public void MoveRulerForward(int moveProgress = 1, float tweenDuration = 1f) {
        if(moveProgress <= 0) return;

        // Each step's share of the tween; for example, 1 second over 2 steps gives 0.5.
        float interval = tweenDuration / moveProgress;

        // Completes any sequence still running from an earlier call (sequences carry this
        // component as id) before the top label's position is read below.
        this.DOComplete();

        float posY = rulerTextList[rulerTextList.Count - 1].transform.position.y;
        int originalRulerNum = rulerTextList.Count;

        sequence = DOTween.Sequence();
        sequence.SetEase(Ease.InOutSine);
        sequence.SetId(this);

        sequence.Append(thisTransform.DOMoveY(-distancePerMetric * moveProgress, tweenDuration).SetRelative());

        for(int i = 0; i < moveProgress; i++) {
            int progressCount = currentProgress + i + 1;

            tk2dTextMesh newText = CreateRulerText(progressCount, (i + 1) * distancePerMetric + posY, 0f, CURRENT_PROGRESS_SCALE);
            rulerTextList.Add(newText);
        }

        for(int i = 0; i < moveProgress; i++) {
            // The index works out to the old top label plus every new label except the last, so
            // each label that stops being current shrinks in turn, starting at interval * i.
            tk2dTextMesh shrinkingText = rulerTextList[rulerTextList.Count - moveProgress + i - 1];
            
            sequence.Insert(interval * i, shrinkingText.DOToScale(PAST_PROGRESS_SCALE, interval));
        }

        for(int i = 0; i < rulerTextList.Count; i++) {
            // Target alpha rises by 1/numberOfMetrics per position, shifted by the new steps and
            // by any shortfall of a list that is not yet full; for a full list of 5 and one step,
            // index 0 fades to 0 and the new top label, index 5, fades to 1.
            float alpha = (i - moveProgress + 1 + (numberOfMetrics - originalRulerNum)) / (float)numberOfMetrics;
            alpha = Mathf.Clamp01(alpha);

            // Start time is 0 for every index up to numberOfMetrics - 1; delayTime is then used as
            // the fade's length, capped so the fade ends within tweenDuration.
            float appearTime = (i - (numberOfMetrics - 1)) * 1f / moveProgress * tweenDuration;
            appearTime = Mathf.Clamp(appearTime, 0f, tweenDuration);

            float delayTime = i * interval;
            delayTime = Mathf.Clamp(delayTime, 0f, tweenDuration - appearTime);
            
            sequence.Insert(appearTime, rulerTextList[i].DOToAlpha(alpha, delayTime));
        }

        for(int i = 0; i < moveProgress; i++) {
            tk2dTextMesh appearingText = rulerTextList[rulerTextList.Count - moveProgress + i];

            float showTime = i * interval;

            sequence.Insert(showTime, appearingText.DOToAlpha(1f, interval));
        }

        // When the sequence ends, the oldest labels are deactivated and pooled until
        // numberOfMetrics remain.
        sequence.AppendCallback(() => {
            while(rulerTextList.Count > numberOfMetrics) {
                rulerTextList[0].gameObject.SetActive(false);
                RulerTextPool.ReturnObject(rulerTextList[0].gameObject);
                rulerTextList.Remove(rulerTextList[0]);
            }
        });
        currentProgress += moveProgress;
    }

    private string GetProgressText(int progress) {
        return string.Format(Evmevan.Language.Get("ui_textformat_meter", "Game"), progress);
    }

    private tk2dTextMesh CreateRulerText(int progressCount, float positionY, float alpha, Vector3 scale) {
        var rulerTextObj = RulerTextPool.RequestObject();
        tk2dTextMesh newText = rulerTextObj.GetComponent<tk2dTextMesh>();
        newText.SetText(GetProgressText(progressCount), false);
        

        // Multiples of 50 are tested before multiples of 10, so 50 and 100 take the boss color
        // rather than the mini boss color; 0 also counts as a multiple of 50.
        if(progressCount % 50 == 0) {
            newText.color = bossColor;

        }
        else if(progressCount % 10 == 0) {
            newText.color = miniBossColor;
        }
        else {
            newText.color = normalColor;
        }

        newText.transform.localPosition = Vector3.zero;
        newText.transform.SetPositionY(positionY);
        newText.SetAlpha(alpha);
        newText.scale = scale;
        newText.gameObject.SetActive(true);
        return newText;
    }
}
