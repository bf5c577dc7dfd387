/*
 * Shows the closing screen: a full-screen background, the "end" level's start dialogue and the
 * level music. A click anywhere on the transparent full-screen button starts a fade of both the
 * dialogue and this menu's tint. After the fade the dialogue is removed, this object is destroyed
 * and the "map" scene loads. The destroying flag stops a second click or Remove call from starting
 * another fade.
 */
using System.Collections;
using UnityEngine;

class GameEndScreen : BaseMenu {
    public Texture2D background;
    public Dialogue dialoguePrefab;
    Dialogue dialogue;
    bool destroying;

    void Start() {
        dialogue = (Dialogue)Instantiate (dialoguePrefab);
        dialogue.offset = new Vector2(0, 240);
        dialogue.SetConverstation(GameSettings.g.GetLevel("end").levelStartDialogue, false);
        GameObject.Find("TheMaestro").GetComponent<Maestro>().PlaySong(Maestro.Kind.Level);
        destroying = false;
    }

    protected override void DrawGUI () {
        GUI.DrawTexture(StretchRect(0, 0), background);
        GUIStyle transparentButton = new GUIStyle();
        if (!destroying && GUI.Button(StretchRect(0, 0), string.Empty, transparentButton)) {
            Remove();
        }
    }

    public void Remove () {
        if(destroying) return;
        StartCoroutine(FadeRemove());
    }

    IEnumerator FadeRemove () {	
        destroying = true;

        float alpha = 1;
        float fadeTime = 4;

        while(alpha > 0f) {
            Color fadeTint = new Color(1f, 1f, 1f, alpha);
            dialogue.tint = fadeTint;
            tint = fadeTint;
            yield return null;

            // Alpha drops by deltaTime/4 each frame, so it reaches 0 after about four seconds.
            alpha -= Time.deltaTime/fadeTime;
        }

        dialogue.Remove();
        Destroy(this.gameObject);
        Application.LoadLevel("map");
    }
}
