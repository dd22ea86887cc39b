/*
 * Sets every listed box pulsing forever so that neighbours move in opposite phase: even-indexed
 * boxes grow and rise while odd-indexed ones shrink and sink, by scaleDelta and distOffset over
 * duration seconds. On destroy, the tweeners held in the two fields are completed.
 */
using UnityEngine;
using Holoville.HOTween;

public class BonusBoxes : MonoBehaviour 
{
    public Transform[] boxes;
    public float duration = 0.5f;
    public float scaleDelta = 0.05f;
    public float distOffset = 0.01f;
    private Tweener tweener1,tweener2;

    void Start()
    {
        for (int i = 0; i < boxes.Length; i++)
        {
            if (i % 2 == 0)
            {
                // The true flag makes position relative, so the box moves distOffset from where it
                // starts; Loops(-1, Yoyo) repeats forward and back endlessly.
                tweener1 = HOTween.To(boxes[i].transform, duration, new TweenParms()
                   .Prop("localScale", new Vector3(1 + scaleDelta, 1 + scaleDelta, 1 + scaleDelta))
                   .Prop("position", new Vector3(0, distOffset, 0), true)
                   .Ease(EaseType.Linear)
                   .Loops(-1, LoopType.Yoyo));
            }
            else
            {
                tweener2 = HOTween.To(boxes[i].transform, duration, new TweenParms()
                   .Prop("localScale", new Vector3(1 - scaleDelta, 1 - scaleDelta, 1 - scaleDelta))
                   .Prop("position", new Vector3(0, -distOffset, 0), true)
                   .Ease(EaseType.Linear)
                   .Loops(-1, LoopType.Yoyo));
            }
        }
    }

    void OnDestroy()
    {
        if (tweener1 != null)
            HOTween.Complete(tweener1);
        if (tweener2 != null)
            HOTween.Complete(tweener2);
    }
}
