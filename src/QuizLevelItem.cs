using UnityEngine;

/// <summary>
/// One quiz level in a grid; GridResizer sizes its widget.
/// </summary>
public class QuizLevelItem : MonoBehaviour
{
}
