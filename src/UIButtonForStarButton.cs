using UnityEngine;

public class UIButtonForStarButton : UIButton {
    public SpriteRenderer star;
    public int Id;
    public bool isActive;

    /// <summary>
    /// Replaces any renderer set in the inspector with this object's own.
    /// </summary>
    void Awake()
    {
        star = GetComponent<SpriteRenderer>();

    }


    public override void OnHover(bool hover)
    {
        base.OnHover(hover);
        // Hovering over a star reports its Id, so a drag across several stars counts each one.
        ReviewManager.Instance.CountCheck(Id);
    }

}
