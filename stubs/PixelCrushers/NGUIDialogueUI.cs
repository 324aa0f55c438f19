// Part of the dialogue system replacement (PixelCrushers), written from the game's callers: the NGUI
// dialogue window the ranch's tutorial opens; conversations have no content here, so it shows nothing.
using UnityEngine;

namespace PixelCrushers.DialogueSystem.NGUI
{
    public class NGUIDialogueUI : MonoBehaviour
    {
        public class SubtitleControls
        {
            public GameObject panel;
        }

        public class DialogueControls
        {
            public SubtitleControls npcSubtitle = new SubtitleControls();
        }

        public DialogueControls dialogue = new DialogueControls();

        public void OnContinue()
        {
        }
    }
}
