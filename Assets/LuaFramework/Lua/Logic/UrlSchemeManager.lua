-- Stand-in for the game's Lua UrlSchemeManager: logs the URL it is handed.
StandIn("UrlSchemeManager", { "HandleUriScheme" })
