using UnityEngine;

/// <summary>
/// The start menu's button: sends the player from the menu room into the tutorial room.
/// Highlighting is UiButton's.
/// </summary>
public class StartNewGame : UiButton
{
    public PlayerController m_PlayerController;
    public Transform PointTeleport;
    public GameObject TutorialRoom;
    public GameObject MenuRoom;
    public GameObject EffectTeleport;

    public void TeleportToTutorial()
    {
        m_PlayerController.TeleportNextRoom(PointTeleport, TutorialRoom, MenuRoom, EffectTeleport);
    }
}
