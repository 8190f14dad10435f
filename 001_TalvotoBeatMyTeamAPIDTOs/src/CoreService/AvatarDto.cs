/*
 * Carries an avatar's id, name, path, URI and type as a plain settable data object with no logic.
 */
using System;

namespace Talvoto.BeatMyTeam.API.DTOs.CoreService
{
    public class AvatarDto
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public string Uri { get; set; }
        public AvatarType AvatarType { get; set; }
    }
}
