/// <summary>
/// Implemented by anything that keeps state in the save file; DataPerceptionManager hands the
/// loaded data in and collects it again before writing.
/// </summary>
public interface IDataPersistence
{
    void loadData(GameData data);

    void saveData(ref GameData data);
}
