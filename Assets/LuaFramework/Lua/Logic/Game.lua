-- Stand-in for the game's Lua layer (not in this repository): the entry points the C# code calls, each only logging.
require "Logic/StandIn"
require "Logic/UrlSchemeManager"
require "Controller/PanelCtrls"

Game = StandIn("Game", { "OnInitOK" })

function showPanel(panelName)
    print("showPanel", panelName)
end

function SetLoadUIPanelName(timer, panelName)
    print("SetLoadUIPanelName", timer, panelName)
end

function SetTalkPreValue(taskId, talkId)
    print("SetTalkPreValue", taskId, talkId)
end
