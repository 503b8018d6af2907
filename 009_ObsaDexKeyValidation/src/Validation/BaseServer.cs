/*
 * Choices of base server, numbered from Local at -1 through Dev, Stage and Live at 2.
 */
namespace ObsaDex.KeyValidation.Validation
{
    public enum BaseServer
    {
        Local = -1,
        Dev = 0,
        Stage = 1,
        Live = 2
    }
}
