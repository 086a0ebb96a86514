namespace ValdeFen
{
    /// <summary>Casts used by the menus: o.As&lt;T&gt;() is o as T.</summary>
    public static class ObjectExtensions
    {
        public static T As<T>(this object o) where T : class
        {
            return o as T;
        }
    }
}
