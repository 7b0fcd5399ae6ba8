/*
 * Bundles an attachment's file name, content type and raw bytes into one record.
 */
namespace Alnotra.Messaging.Abstractions;

public sealed record MessageAttachmentContent(
    string FileName,
    string ContentType,
    byte[] Bytes);
