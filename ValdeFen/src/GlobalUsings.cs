// Every bare "Utils" of the program (files with or without a using of PenTouchCommon or MyCtrlLib)
// means PenTouchCommon.Utils, the one helper class.
global using Utils = PenTouchCommon.Utils;
