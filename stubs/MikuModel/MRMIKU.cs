// Small replacement for the optional suit-model add-on: the model type that the plug-in registers.
namespace MikuModel_NotDefault
{
    public class MRMIKU
    {
    }
}
