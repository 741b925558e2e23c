// The classes shared with 008_BRIDAZA (see VELMEREN.csproj) keep their namespace there.
global using BRIDAZA.Common;
