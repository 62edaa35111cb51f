using EduUtils.Events;
using EduUtils.Visual;
using UnityEngine;
using UnityEngine.Events;

// A slot of the puzzle: ZooPuzzleGame hides some pieces, leaving their empty slots, and shows a piece again when its right piece is brought in.
public class PuzzlePiece : ObjectSequence
{
    public event UnityAction<PuzzlePiece> PieceClicked;
    public bool found;

    public void Awake()
    {
        // The click listener is attached in Awake, before any PieceClicked subscriber can get a
        // click.
        gameObject.AddComponent<SequenceMouseEvent>().MouseEvent += OnSlotClick;
    }

    void OnSlotClick(ObjectSequence target, MouseEventType type)
    {
        if (type == MouseEventType.CLICK)
            PieceClicked?.Invoke(this);
    }

    public void Hide()
    {
        // Only the alpha changes, so a hidden slot still takes clicks.
        SetAlpha(0);
    }

    public void Show()
    {
        SetAlpha(1);
    }

    void SetAlpha(float alpha)
    {
        // Only the current child's sprite is changed. Another child keeps its own alpha.
        SpriteRenderer r = CurrentChild.GetComponent<SpriteRenderer>();
        Color c = r.color;
        c.a = alpha;
        r.color = c;
    }
}
