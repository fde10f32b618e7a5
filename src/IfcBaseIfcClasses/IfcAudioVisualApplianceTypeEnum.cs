/*
 * Lists the audio-visual appliance kinds, from amplifiers to televisions, ending with USERDEFINED
 * and NOTDEFINED.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcAudioVisualApplianceTypeEnum
    {
        AMPLIFIER, CAMERA, COMMUNICATIONTERMINAL, DISPLAY, MICROPHONE, PLAYER, PROJECTOR, RECEIVER, RECORDINGEQUIPMENT, SPEAKER, SWITCHER, TELEPHONE, TUNER, JUKEBOX, MIXER, MONITOR, TELEVISION, USERDEFINED, NOTDEFINED
    }
}
