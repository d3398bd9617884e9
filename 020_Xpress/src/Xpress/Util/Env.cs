/*
 * Five environment names; Production is the default value zero.
 */
namespace Xpress.Util;

public enum Env { Production, Staging, NoCI, Development, Demo }
