-- Stand-in for the game's Lua layer (not in this repository): the entry points the C# code calls, each only logging,
-- but showPanel, which opens the panel the C# side names.
require "Logic/StandIn"
require "Logic/UrlSchemeManager"
require "Controller/PanelCtrls"

Game = StandIn("Game", { "OnInitOK" })

-- PanelManager.CallLuaLoadUI names a panel "p_xxxPanel" by its controller "p_xxxCtrl"
function showPanel(panelName)
    print("showPanel", panelName)
    LuaFramework.LuaHelper.GetPanelManager():ShowPanel((string.gsub(panelName, "Ctrl", "Panel")), 1)
end

function SetLoadUIPanelName(timer, panelName)
    print("SetLoadUIPanelName", timer, panelName)
end

function SetTalkPreValue(taskId, talkId)
    print("SetTalkPreValue", taskId, talkId)
end
