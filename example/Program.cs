// Plays the Unity player's part: builds the small scene that Main.lua works on, wakes the game's
// start object, then ticks frames at 60 a second and clicks the button once, as a player would.
using DG.Tweening;
using LuaFramework;
using UnityEngine;

GameObject root = new GameObject("UIRoot");
GameObject label = new GameObject("Label");
label.transform.parent = root.transform;
label.AddComponent<UILabel>();
GameObject sprite = new GameObject("Sprite");
sprite.transform.parent = root.transform;
sprite.AddComponent<UISprite>();
GameObject button = new GameObject("Button");
button.transform.parent = root.transform;
button.AddComponent<BoxCollider>();

GameObject atlas = new GameObject("CommonAtlas");
atlas.AddComponent<UIAtlas>().spriteList.Add(new UISpriteData { name = "coin", width = 64, height = 32 });
Resources.assets["CommonAtlas"] = atlas;

bool quit = false;
Application.quitting += () => quit = true;
new GameObject("GameManager").AddComponent<Main>();

for (int frame = 0; !quit && frame < 600; frame++) {
    if (frame == 30) UIEventListener.Get(button).onClick(button);
    DOTween.ManualUpdate(1f / 60, 1f / 60);
}
Debug.Log(quit ? "Quit by the game." : "Stopped after 10 seconds.");
