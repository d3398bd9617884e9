/*
 * Service contract for local storage, declaring no members.
 */
namespace Elvelix.Data.Services;

public interface ILocalStorageService
{
}
