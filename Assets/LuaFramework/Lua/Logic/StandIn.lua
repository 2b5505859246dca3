-- Stand-in helper: a global module whose functions only log their name and arguments.
function StandIn(name, funcs)
    local module = {}
    for _, func in ipairs(funcs) do
        module[func] = function(...) print(name .. "." .. func, ...) end
    end
    _G[name] = module
    return module
end
