/*
 * Base class holding only a long Id for types that inherit it.
 */
namespace Talvoto.BeatMyTeam.API.DTOs
{
    public class DtoBase
    {
        public long Id { get; set; }
    }
}
