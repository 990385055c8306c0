/*
 * Registers a plugin either for the current user or for the whole machine, with each call giving a
 * bool.
 */
using System.Threading.Tasks;

namespace Custom_Controls.RegisterCitrixPlugin
{
    public interface ICitrixPluginRegister
    {
        Task<bool> RegisterCitrixPluginForUser();
        Task<bool> RegisterCitrixPluginForMachine();
    }
}
