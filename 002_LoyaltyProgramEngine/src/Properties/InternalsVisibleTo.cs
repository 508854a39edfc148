using System.Runtime.CompilerServices;

// The tests give the engine their own order actions (the action kinds are internal).
[assembly: InternalsVisibleTo("RestaurantPos.Tests")]
