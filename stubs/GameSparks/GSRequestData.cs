// Stand-in for GameSparks' GSRequestData (a GSData that can be filled, e.g. request script data).
namespace GameSparks.Core
{
    public class GSRequestData : GSData
    {
        /// <summary>Sets the field and returns this object, so calls can be chained.</summary>
        public GSRequestData Add(string key, object value)
        {
            BaseData[key] = value;
            return this;
        }
    }
}
