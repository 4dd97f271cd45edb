using UnityEngine;

/// <summary>
/// Plays a model's animations on the Animation of its child "Model".
/// </summary>
public class CAction : MonoBehaviour
{
    public Animation Animation_;

    void Awake()
    {
        Animation_ = transform.FindChild("Model").GetComponent<Animation>();
    }

    /// <summary>
    /// Plays the move animation.
    /// </summary>
    public void OnMove()
    {
        Animation_.Play("run");
    }
}
