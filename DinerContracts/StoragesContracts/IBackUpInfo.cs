/*
 * Backup contract: CreateBackUp returns the written file paths; LoadBackUp takes a file path by
 * ref.
 */
namespace DinerContracts.StoragesContracts
{
    public interface IBackUpInfo
    {
        List<string> CreateBackUp(string filePath);
        void LoadBackUp(ref string json_file);
    }
}
