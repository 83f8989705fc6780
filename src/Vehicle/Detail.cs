namespace Vehicle
{
    /// <summary>
    /// Saved data of one vehicle.
    /// </summary>
    [System.Serializable]
    public class Detail
    {
        public string Name;
        public bool Purchased;
    }
}
