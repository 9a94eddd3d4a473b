using UnityEngine;

// Opened by LobbyController when a parcel is finished.
public class ParcelCompletedGuiWindow : GuiWindow {
}
