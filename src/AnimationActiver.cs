using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the clip every frame while the linked event is active, which keeps it pinned at its start.
/// </summary>
public class AnimationActiver : MonoBehaviour
{
    public string Aniname;
    public Animator AniUnit;
    public PremiseEventInfo ActiveEvent;
    // Start is called before the first frame update
    void Start()
    {
        // Resolved in Start, so the EventCenter instance must already exist.
        ActiveEvent.PremiseEvent = EventCenter.Instance.Cmd_ReturnCurrectEvent(ActiveEvent.PremiseEventID);
    }

    // Update is called once per frame
    void Update()
    {
        if(ActiveEvent.PremiseEvent.Active)
        {
            AniUnit.Play(Aniname);
        }
    }
}
