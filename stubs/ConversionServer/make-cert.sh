#!/usr/bin/env bash
# Makes a test CA and a certificate for "localhost" for the conversion server stand-in, and adds
# the CA to this machine's trust (update-ca-certificates; ca-certificates-mono passes it on to
# Mono). Keys are made here, at setup time, and never committed.
# Output: $FCPRO_CERT_DIR (default /var/lib/fcpro-stand-in)/localhost.pfx, without a password.
set -euo pipefail
dir="${FCPRO_CERT_DIR:-/var/lib/fcpro-stand-in}"
mkdir -p "$dir"
cd "$dir"
if [ ! -f localhost.pfx ] || ! openssl x509 -checkend 86400 -noout -in localhost.crt >/dev/null 2>&1; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=FCpro stand-in test CA" \
    -keyout ca.key -out ca.crt
  openssl req -newkey rsa:2048 -nodes -subj "/CN=localhost" -keyout localhost.key -out localhost.csr
  printf 'subjectAltName=DNS:localhost\nbasicConstraints=CA:FALSE\nkeyUsage=digitalSignature,keyEncipherment\nextendedKeyUsage=serverAuth\n' > localhost.ext
  openssl x509 -req -in localhost.csr -CA ca.crt -CAkey ca.key -CAcreateserial -days 825 \
    -extfile localhost.ext -out localhost.crt
  openssl pkcs12 -export -out localhost.pfx -inkey localhost.key -in localhost.crt -passout pass:
fi
cp ca.crt /usr/local/share/ca-certificates/fcpro-stand-in-ca.crt
update-ca-certificates >/dev/null
echo "$dir/localhost.pfx"
