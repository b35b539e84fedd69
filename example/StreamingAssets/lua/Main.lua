-- The game's first script: Main() runs once Lua has started.
function Main()
    Util.Log("Lua started on platform " .. Util.GetPlatform())
    local root = GameObject.Find("UIRoot")

    local label = Util.Child(root, "Label")
    Util.SetLabel(label, "Coins: " .. Util.FormatNumber(12345))
    Util.Log("Label says: " .. Util.GetLabel(label))

    local sprite = Util.Child(root, "Sprite")
    Util.SetSprite(sprite, "CommonAtlas", "coin")
    Util.SetSprite(sprite, "coin")
    local size = Util.GetUISize(sprite)
    Util.Log("Sprite coin is " .. size.x .. " x " .. size.y)

    Util.Log("md5 of 'coin': " .. Util.md5("coin"))

    local button = Util.Child(root, "Button")
    Util.AddClick(button, function(go)
        Util.Log("Clicked " .. go.name .. ", moving the label")
        local args = TweenArgs.__new()
        args.target = Vector3.__new(100, 50, 0)
        args.duration = 0.5
        args.ease = 6 -- OutQuad
        Util.MoveTo(label, args, function()
            Util.Log("Label is at " .. tostring(Util.GetLocalPosition(label)))
            Util.Quit()
        end)
    end)
end
